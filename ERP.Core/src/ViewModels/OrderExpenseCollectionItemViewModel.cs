/*
 * Wraps one order expense as an item in an editable collection. It exposes the item's product and
 * a product search list restricted to expense-type products. Product reads the current product,
 * with its group, from a new database context on every access. It therefore reflects the database
 * rather than the dbContext passed to the constructor. Both price decimal counts are fixed at two.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Commands;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using Infralution.Localization.Wpf;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System.Data.Entity;


namespace ERP.Core.ViewModels
{
    public class OrderExpenseCollectionItemViewModel : BaseCollectionItemViewModel<OrderExpenseModel, OrderExpense>
    {
        #region Fields and Properties
        
        public OrderExpenseModel SelectedModel { get; set; }

        public Product Product
        {
            get
            {
                Product product;
                // No query is made when IsNullOrZero reports the entity's ProductId as unset; the
                // property then yields null.
                if (Model.Entity.ProductId.IsNullOrZero())
                {
                    return null;
                }
                // The context lives only for this read. AsNoTracking keeps the loaded product out
                // of any change tracker. First throws if no product has that id.
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    product = dbContext.Products.Include("ProductGroup").Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().First();
                }
                return product;
            }
        }

        public int PriceDecimalsNumber { get { return 2; } }

        public int ParsedPriceDecimalsNumber { get { return 2; } }

        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;

        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    // The search list is built once, on first read. Adding products from the
                    // search is disabled.
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    _productsDynaSearchListViewModel.CanAddPermission = false;

                    var expenseProductTypeId = ProductGroupProductTypes.Expense;

                    // A default filter limits search results to products whose type id equals the
                    // Expense product type.
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == expenseProductTypeId);
                }
                return _productsDynaSearchListViewModel;
            }
        }

        #endregion

        #region Constructors

        public OrderExpenseCollectionItemViewModel(OrderExpenseModel model, DynaWindow window, ErpDatabaseContainer dbContext)
            : base(model, window, dbContext)
        {

        }
        #endregion
    }
}
