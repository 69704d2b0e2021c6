/*
 * Wraps one paper type as a selectable entry labelled by its code and description; setting the
 * selection flag runs the callback given at construction and then raises the change notification,
 * so the owner hears of every toggle.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System.Diagnostics.CodeAnalysis;

namespace ERP.Core.ViewModels.PaperTypes
{
    [SuppressMessage("Minor Code Smell", "S101:Types should be named in PascalCase", Justification = "Third party convention.")]
    public class PaperTypeSelectionItem : BaseSelectionItem
    {
        public PaperType PaperType { get; set; }

        private bool _isSelected;
        public override bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // The callback runs before the notification, so whatever it changes is done before
                // bindings see the new value.
                UpdateAction();
                NotifyPropertyChanged("IsSelected");
            }
        }

        public System.Action UpdateAction { get; set; }

        /// <summary>
        /// For example, code A4 with description Standard yields "A4 - Standard".
        /// </summary>
        public override string DisplayMemberPath => $"{PaperType.Code} - {PaperType.Description}";

        public PaperTypeSelectionItem(PaperType paperType, System.Action updateAction)
        {
            Id = paperType.Id;
            PaperType = paperType;
            UpdateAction = updateAction;
        }
    }
}
