/*
 * A selectable deposit entry labelled with its code and description. Changing its selection runs
 * two callbacks supplied by its owner, then raises the change notification.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.ViewModels.ComboBoxItems;
    using System;

    public class DepositSelectionItem : BaseSelectionItem
    {
        #region Properties

        #region Public properties

        private bool _isSelected;
        public override bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                // The field is written before the callbacks run, so a callback that reads
                // IsSelected already sees the new value.
                _isSelected = value;
                UpdateAction();
                // The location callback may be null; it is then skipped.
                UpdateDepositLocationSelection?.Invoke();
                NotifyPropertyChanged();
            }
        }

        public Action UpdateAction { get; set; }

        public Action UpdateDepositLocationSelection { get; set; }

        private string _fullName;
        public override string DisplayMemberPath { get { return _fullName; } }

        #endregion

        #region Builders

        public DepositSelectionItem(int depositId, string code, string description, Action updateAction, System.Action updateDepositLocationSelection)
        {
            Id = depositId;
            // A code of "D1" with the description "Main" produces the label "D1 - Main".
            _fullName = code + " - " + description;
            UpdateAction = updateAction;
            UpdateDepositLocationSelection = updateDepositLocationSelection;
        }

        #endregion

        #endregion

    }
}
