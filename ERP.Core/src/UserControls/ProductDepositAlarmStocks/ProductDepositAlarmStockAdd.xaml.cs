/*
 * Add form for one deposit alarm stock entry. It is built around the editable list's view model,
 * the entry's model and a decimal count.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.ProductDepositAlarmStocks
{
    /// <summary>
    /// Interaction logic for ProductDepositAlarmStockAdd.xaml
    /// </summary>
    public partial class ProductDepositAlarmStockAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductDepositAlarmStockAdd() => InitializeComponent();
        /// <summary>
        /// All three arguments go unchanged into the add view model, so the new entry can be handed
        /// back to the owning list; decimalsNumber is the decimal count passed on.
        /// </summary>
        public ProductDepositAlarmStockAdd(BaseInnerEditableListViewModel<ProductDepositAlarmStockModel, ProductDepositAlarmStock> innerEditableListViewModel, ProductDepositAlarmStockModel entityModel, int decimalsNumber)
        {
            DataContext = new ProductDepositAlarmStockAddViewModel(innerEditableListViewModel, entityModel, decimalsNumber);
            InitializeComponent();
        }
    }
}
