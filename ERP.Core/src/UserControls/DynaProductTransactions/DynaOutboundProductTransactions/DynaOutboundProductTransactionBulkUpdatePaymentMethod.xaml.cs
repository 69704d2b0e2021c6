/*
 * Hosts the bulk payment-method update for selected outbound transaction items. The items and a
 * callback to run after saving go to a view model that becomes its DataContext.
 */
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionBulkUpdatePaymentMethod : UserControl
    {
        public DynaOutboundProductTransactionBulkUpdatePaymentMethod(List<OutboundProductTransactionItem> selectedItems, Action postSaveAction)
        {
            this.DataContext = new DynaOutboundProductTransactionBulkUpdatePaymentMethodViewModel(selectedItems, postSaveAction);

            InitializeComponent();
        }
    }
}
