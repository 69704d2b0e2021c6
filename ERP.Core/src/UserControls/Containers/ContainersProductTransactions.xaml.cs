/*
 * Code-behind that binds the control to a ContainersProductTransactionsViewModel. The view model
 * is created from the id of one product transaction.
 */
using DocumentFormat.OpenXml.Vml;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Styles;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Containers;
using ERP.Core.ViewModels.ContractRows;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Containers
{
    /// <summary>
    /// Interaction logic for ContainersProductTransactions.xaml
    /// </summary>
    public partial class ContainersProductTransactions : UserControl
    {
        /// <summary>
        /// Only the id is handed over, so fetching whatever the view shows is left to the view
        /// model. The DataContext is set before InitializeComponent so that the bindings resolve on
        /// load.
        /// </summary>
        public ContainersProductTransactions(int productTransactionId)
        {
            DataContext = new ContainersProductTransactionsViewModel(productTransactionId);
            InitializeComponent();
        }
    }
}
