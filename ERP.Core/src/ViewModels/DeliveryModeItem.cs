/*
 * Selectable delivery-mode row for a bound list, holding an id, a description and an executive
 * flag; an item starts selected exactly when it is executive. Writing IsSelected through the
 * property calls the owner's UpdateData callback and then raises change notification, while
 * SetIsSelected only sets the field, so the constructor can preselect without firing the callback.
 */
using ERP.Core.ViewModels.Base;
using System;

namespace ERP.Core.ViewModels
{
    public class DeliveryModeItem : BaseViewModel
    {
        private bool _isSelected;

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // UpdateData is called with no null check, so it must be set before anything
                // writes IsSelected; it runs before the notification.
                UpdateData();
                NotifyPropertyChanged();
            }
        }

        private int _id;

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                NotifyPropertyChanged();
            }
        }

        private string _description;

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                NotifyPropertyChanged();
            }
        }

        private bool _isExecutive;

        public bool IsExecutive
        {
            get
            {
                return _isExecutive;
            }
            set
            {
                _isExecutive = value;
                NotifyPropertyChanged();
            }
        }

        public Action UpdateData { get; set; }

        public void SetIsSelected(bool value)
        {
            _isSelected = value;
        }

        public DeliveryModeItem(int id, string description, bool isExecutive, Action updateData) : base(false)
        {
            Id = id;
            Description = description;
            IsExecutive = isExecutive;
            UpdateData = updateData;
            SetIsSelected(isExecutive);
        }
    }
}
