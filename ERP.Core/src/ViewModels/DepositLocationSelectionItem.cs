/*
 * A selectable deposit location whose display text is built as "code - description", and which
 * runs a callback every time its selection flag is set.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System;

namespace ERP.Core.ViewModels
{
    public class DepositLocationSelectionItem:BaseSelectionItem
    {
        private bool _isSelected;
        private string _fullName;

        public override bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // The callback runs on every assignment, even when the value does not change, and
                // before the IsSelected notification; it must not be null at that point.
                UpdateAction();
                NotifyPropertyChanged("IsSelected");
            }
        }
        public Action UpdateAction { get; set; }
        public override string DisplayMemberPath { get { return _fullName; } }
        public DepositLocationSelectionItem(int depositLocationId, string code, string description, Action updateAction)
        {
            Id = depositLocationId;
            // For code "A1" and description "Shelf" the label is "A1 - Shelf".
            _fullName = code + " - " + description;
            UpdateAction = updateAction;
        }
    }
}
