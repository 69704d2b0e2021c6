/*
 * A selectable document header in the tray assembly bulk send report, with its lines held in
 * TrayAssemblyBulkSenderRowItems. Each time the selection is set through the property, it runs the
 * callback supplied at construction before raising the change notification. Unselect clears the
 * selection quietly, without the callback.
 */
using ERP.Database.Views;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.TrayAssemblyBulkSenderReport
{
    public class TrayAssemblyBulkSenderItem : BaseViewItem
    {
        private bool _isSelected;

        public override bool IsSelected
        {
            get { return _isSelected; }
            // Action must not be null, or setting IsSelected throws. The callback runs on every
            // assignment, even when the value does not change, and it runs before the UI is
            // notified.
            set { _isSelected = value; Action.Invoke(); NotifyPropertyChanged("IsSelected"); }
        }

        public int Id { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime? TransportDateTime { get; set; }
        public string TransactionTypeCode { get; set; }
        public int TrayAssemblyActionType { get; set; }
        public string TransactionTypeDescription { get; set; }
        public string HolderCode { get; set; }
        public string HolderName { get; set; }
        public string InvoiceCustomerCode { get; set; }
        public string InvoiceCustomerName { get; set; }
        public string SeriesDescription { get; set; }
        public Action Action { get; set; }
        public List<TrayAssemblyBulkSenderRowItem> TrayAssemblyBulkSenderRowItems { get; set; }

        public TrayAssemblyBulkSenderItem(Action action)
        {
            Action = action;
        }

        /// <summary>
        /// Sets the field directly, so clearing one item from code does not run Action again.
        /// </summary>
        public void Unselect()
        {
            _isSelected = false;
            NotifyPropertyChanged("IsSelected");
        }
    }
}
