/*
 * Holds one selectable report delivery option whose setters raise property-change notifications,
 * and runs a callback from its creator whenever selection changes through IsSelected. The
 * constructor starts the item selected exactly when it is executive, without running that
 * callback.
 */
using System;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    public class ReportDeliveryModeItem : BaseViewModel
    {

        private bool _isSelected;
        private int _id;
        private string _description;
        private bool _isExecutive;

        public bool IsSelected
        {
            get => _isSelected;

            set
            {
                _isSelected = value;

                // The callback runs after the field is stored but before the notification, so it
                // already reads the new selection.
                UpdateData();
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        public int Id
        {
            get => _id;

            set
            {
                _id = value;

                NotifyPropertyChanged(nameof(Id));
            }
        }

        public string Description
        {
            get => _description;

            set
            {
                _description = value;

                NotifyPropertyChanged(nameof(Description));
            }
        }


        public bool IsExecutive
        {
            get => _isExecutive;

            set
            {
                _isExecutive = value;

                NotifyPropertyChanged(nameof(IsExecutive));
            }
        }


        public Action UpdateData { get; set; }

        /// <summary>
        /// Changes selection silently, with no UpdateData call and no notification, so bound views
        /// are not told of the change.
        /// </summary>
        public void SetIsSelected(bool value)
        {
            _isSelected = value;
        }

        public ReportDeliveryModeItem(int id, string description, bool isExecutive, Action updateData) : base(false)
        {
            Id = id;
            Description = description;
            IsExecutive = isExecutive;
            UpdateData = updateData;
            SetIsSelected(isExecutive);

        }
    }
}
