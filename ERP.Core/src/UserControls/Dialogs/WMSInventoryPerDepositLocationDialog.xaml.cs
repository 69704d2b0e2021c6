using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// The location the confirmed pallets of a closing stock count move to; it binds to the count's
    /// view model, which sets it as its DataContext.
    /// </summary>
    public partial class WMSInventoryPerDepositLocationDialog : CustomDialog
    {
        public WMSInventoryPerDepositLocationDialog()
        {
            InitializeComponent();
        }
    }
}
