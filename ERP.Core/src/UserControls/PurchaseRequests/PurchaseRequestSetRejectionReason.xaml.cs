/*
 * Code-behind for a WPF user control that collects a rejection reason. It passes the rejected
 * items, the consume flag and the action that performs the rejection to
 * PurchaseRequestSetRejectionReasonViewModel. It has no parameterless constructor, so it can only
 * be built in code with these arguments.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Views;
using System.Collections.Generic;
using ERP.Core.ViewModels.PurchaseRequests;
using Notification.Wpf;

namespace ERP.Core.UserControls.PurchaseRequests
{
    public partial class PurchaseRequestSetRejectionReason : System.Windows.Controls.UserControl
    {
        #region Constructor
        public PurchaseRequestSetRejectionReason(List<PurchaseRequestItem> rejectedItems, bool IsConsume, System.Action performRejection)
        {
            this.DataContext = new PurchaseRequestSetRejectionReasonViewModel(rejectedItems, IsConsume, performRejection);
            InitializeComponent();
        }
        #endregion
    }
}
