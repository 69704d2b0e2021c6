/*
 * Hosts the list of pallet rules; it creates no view model itself, so its DataContext must come
 * from its parent or be assigned by the caller.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransactionTypePalletRules
{
    public partial class TransactionTypePalletRulesEditableList : UserControl, DynaUserControl
    {
        public TransactionTypePalletRulesEditableList()
        {
            InitializeComponent();
        }
    }
}
