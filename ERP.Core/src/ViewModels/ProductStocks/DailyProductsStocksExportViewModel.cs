/*
 * Defines the columns for exporting products with their stock figures. Each column pairs a
 * localized header with a selector over a ProductModel and a position. Both constructors hand
 * their source to the DynaExport base, either a paginator over Product entities or an already
 * built sequence of models, and then load the user's field choices. ModelBuilder is how entities
 * become the models that the selectors read.
 */
using ERP.Core.Models;
using ERP.Core.Properties;

using ERP.Domain.Components.Paginator;
using ERP.Database;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ERP.Domain.Components;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.ProductStocks
{
    public class DailyProductsStocksExportViewModel : DynaExportViewModel<ProductModel, Product>
    {
        public DailyProductsStocksExportViewModel(Paginator<Product> paginator) : base(paginator)
        {
            // The user's field choices are loaded after the base constructor has received the
            // paginator.
            LoadUserDynaExportableFields();
        }

        public DailyProductsStocksExportViewModel(IEnumerable<ProductModel> query) : base(query)
        {
            // Same step as the paginator constructor, here after the base has received a ready
            // sequence of models.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Wraps an entity in a ProductModel; a null entity, the default, is passed straight to the
        /// ProductModel constructor.
        /// </summary>
        public override ProductModel ModelBuilder(Product entity = null)
        {
            return new ProductModel(entity);
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // Replaces whatever collection the base call left in ExportableFields with eleven
            // columns, whose last argument is the position from 0 to 10. The code and the three
            // descriptions read the raw entity through x.Entity, the group and category columns
            // read descriptions of related objects on the model, and the last five read stock
            // values exposed by the model.
            ExportableFields = new ObservableCollection<DynaExportableField<Product, ProductModel>>
            {
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Product_Properties_Code_Label, x => x.Entity.Code, 0),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Default_Properties_Description_Label, x => x.Entity.Description1, 1),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Product_Properties_Description2_Label, x => x.Entity.Description2, 2),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Product_Properties_Description3_Label, x => x.Entity.Description3, 3),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroup.Description, 4),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Product_Properties_CommodityCategory_Label, x => x.ProductCategory.Description, 5),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Requirements_Properties_AdministrativeStock_Label, x => x.AdministrativeStock, 6),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_Requirements_Properties_FiscalStock_Label, x => x.FiscalStock, 7),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStock_Properties_PurchaseOrderedStock_Label, x => x.PurchaseOrderedStock, 8),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStock_Properties_ReservationRowsStock_Label, x => x.ReservationRowsStock, 9),
                new DynaExportableField<Product, ProductModel>(Resources.Entities_ProductStocks_Properties_AvailableStock_Label, x => x.AvailableStock, 10),
            };
        }
    }
}
