/*
 * Manages a list of alarm-stock entries that belongs to a parent collection and a single product
 * group. Add and Edit open modal dialogs, and each dialog is given this view model, a model and
 * the group's number of decimals.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductDepositAlarmStocks;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.ProductDepositAlarmStocks
{
    public class ProductDepositAlarmStocksInnerEditableListViewModel : BaseInnerEditableListViewModel<ProductDepositAlarmStockModel, ProductDepositAlarmStock>
    {
        /// <summary>
        /// Used only to look up the product group's decimals.
        /// </summary>
        private int _productGroupId;

        public int DecimalsNumber
        {
            get
            {
                // The database is queried on every read. If no group has this id, FirstOrDefault
                // returns 0 decimals.
                return DbContext.ProductGroups.Where(x => x.Id == _productGroupId).Select(x => x.DecimalsNumber).FirstOrDefault();
            }
        }

        public ProductDepositAlarmStocksInnerEditableListViewModel(ObservableCollection<ProductDepositAlarmStock> fatherCollection, ErpDatabaseContainer dbContext, int productGroupId) : base(fatherCollection, dbContext)
        {
            _productGroupId = productGroupId;
        }

        public override void Add(object param)
        {
            // A new empty entity is wrapped in a model, so the dialog starts blank.
            WindowsManager.OpenWindowDialog(new AddWindow(new ProductDepositAlarmStockAdd(this, new ProductDepositAlarmStockModel(new ProductDepositAlarmStock()), DecimalsNumber), false), Window, "ProductDepositAlarmStocks.ProductDepositAlarmStockAdd.Title.Label");
        }

        public override void Delete(ProductDepositAlarmStockModel model)
        {
        }

        public override void Edit(ProductDepositAlarmStockModel model)
        {
            // The selected model itself is passed, not a new one.
            WindowsManager.OpenWindowDialog(new EditWindow(new ProductDepositAlarmStockEdit(this, model, DecimalsNumber), false), Window, "productdepositalarmstocks.productdepositalarmstockedit.Title.Label");
        }
        /// <summary>
        /// Each entity gets a new model object.
        /// </summary>
        public override ProductDepositAlarmStockModel ModelBuilder(ProductDepositAlarmStock entity)
        {
            return new ProductDepositAlarmStockModel(entity);
        }
    }
}
