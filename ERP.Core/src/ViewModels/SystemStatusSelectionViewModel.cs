/*
 * Offers the system statuses that are not deleted as selectable items. The list is filled when the
 * view model is constructed. Every item shares the base's UpdateAction and calls it whenever its
 * selection is set, so the owner can react to each change.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Selection list of the system statuses of tools and plates that are not deleted.
    /// </summary>
    public class SystemStatusSelectionViewModel : BaseSelectionViewModel<SystemStatusSelectionItem>
    {
        public SystemStatusSelectionViewModel(string title) : base(title)
        {
            // The list is filled here, so the items exist as soon as the constructor returns.
            BuildItemsWrapper();
        }

        public override async Task BuildItems()
        {
            // ToList finishes the query before any item is added to Items.
            foreach (var item in DbContext.SystemStatus.Where(x => !x.IsDeleted).ToList())
                Items.Add(new SystemStatusSelectionItem(item, UpdateAction));
        }
    }

    public class SystemStatusSelectionItem : BaseSelectionItem
    {
        private bool _isSelected;

        public override bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The field is set before UpdateAction runs, so the callback sees the new value.
                // The callback runs even when the value has not changed.
                _isSelected = value;
                UpdateAction();
                NotifyPropertyChanged("IsSelected");
            }
        }

        public SystemStatus SystemStatus { get; set; }
        public Action UpdateAction { get; set; }
        /// <summary>
        /// The item is shown as "Code - Description", for example "A1 - Ready".
        /// </summary>
        public override string DisplayMemberPath { get => (SystemStatus.Code + " - " + SystemStatus.Description); }

        public SystemStatusSelectionItem(SystemStatus systemStatus, Action updateAction)
        {
            // The item's Id is the status Id, so a selection is identified by the status.
            Id = systemStatus.Id;
            SystemStatus = systemStatus;
            UpdateAction = updateAction;
        }
    }
}
