/*
 * Code-behind whose constructor only loads the markup-defined content; unlike the management
 * control, it assigns no view model here.
 */
using ERP.Core.ViewModels.Suppliers;
using System.Windows;

namespace ERP.Core.UserControls.ProductTransactionStatusManagement
{
    /// <summary>
    /// Interaction logic for ProductTransactionStatusManagementList.xaml
    /// </summary>
    public partial class ProductTransactionStatusManagementList
    {
        public ProductTransactionStatusManagementList()
        {
            InitializeComponent();
        }

    }
}
