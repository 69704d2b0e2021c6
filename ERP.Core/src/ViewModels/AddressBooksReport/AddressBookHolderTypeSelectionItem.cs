/*
 * A selectable list entry whose label is read from a resource key on every access, and whose
 * selection change runs a supplied callback before raising its change notification.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using System;


namespace ERP.Core.ViewModels.AddressBooksReport
{
    public class AddressBookHolderTypeSelectionItem : BaseSelectionItem
    {
        public string ResourceNameKey { get; set; }

        private bool _isSelected;
        /// <summary>
        /// UpdateAction is invoked with no null check, so it must be set before IsSelected is ever
        /// assigned.
        /// </summary>
        public override bool IsSelected { get => _isSelected; set { _isSelected = value; UpdateAction.Invoke(); NotifyPropertyChanged(nameof(IsSelected)); } }
        public Action UpdateAction { get; set; }

        public override string DisplayMemberPath => App.Resources.GetByKey(ResourceNameKey);

        public AddressBookHolderTypeSelectionItem(int index, string resourceNameKey, Action updateAction)
        {
            Id = index;
            ResourceNameKey = resourceNameKey;
            UpdateAction = updateAction;
        }
    }

    
}
