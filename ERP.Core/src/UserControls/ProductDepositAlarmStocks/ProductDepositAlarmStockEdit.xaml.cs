/*
 * Edit form for an existing deposit alarm stock entry. It takes the owning editable list's view
 * model, the entry model and a decimal count.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.ProductDepositAlarmStocks
{
    /// <summary>
    /// Interaction logic for ProductDepositAlarmStockEdit.xaml
    /// </summary>
    public partial class ProductDepositAlarmStockEdit : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductDepositAlarmStockEdit() => InitializeComponent();
        /// <summary>
        /// Arguments are forwarded unchanged to the edit view model, which is bound before
        /// InitializeComponent; the parameterless constructor leaves DataContext to be inherited.
        /// </summary>
        public ProductDepositAlarmStockEdit(BaseInnerEditableListViewModel<ProductDepositAlarmStockModel, ProductDepositAlarmStock> innerEditableListViewModel, ProductDepositAlarmStockModel entityModel, int decimalsNumber)
        {
            DataContext = new ProductDepositAlarmStockEditViewModel(innerEditableListViewModel, entityModel, decimalsNumber);
            InitializeComponent();
        }
    }
}
