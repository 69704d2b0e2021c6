/*
 * Defines the export columns for a paper prevision report by product, as a DynaExportViewModel
 * over ProductModel rows built from Product entities. Either constructor hands its source to the
 * base class and then calls LoadUserDynaExportableFields. That source is either a Product
 * paginator or a ready sequence of ProductModel rows. ModelBuilder wraps a single Product in a
 * ProductModel. LoadExportableFields runs the base version and then replaces ExportableFields with
 * one of two fixed column lists, chosen by Components.CustomizedCode.IsWELVIVIO(): an
 * eleven-column list, or a 31-column list that adds stock thresholds, purchase order day buckets
 * and covering figures.
 */
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The column lambdas below read from ProductModel (the first type argument), while the
    /// paginator constructor yields Product, the second type argument.
    /// </summary>
    public class PaperPrevisionsByProductsReportExportViewModel : DynaExportViewModel<ProductModel, Product>
    {
        #region Constructors

        /// <summary>
        /// Paged source: rows come from a Paginator over Product entities. Both constructors pass
        /// false as the second base argument.
        /// </summary>
        public PaperPrevisionsByProductsReportExportViewModel(Paginator<Product> paginator) : base(paginator, false)
        {
            // Runs only after the base constructor has finished with the paginator, so anything it
            // reads from the base is already set.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Query source: takes rows already in ProductModel form, unlike the paginator constructor,
        /// which supplies Product entities.
        /// </summary>
        public PaperPrevisionsByProductsReportExportViewModel(IEnumerable<ProductModel> query) : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Método de construcción por defecto del modelo
        /// </summary>
        public override ProductModel ModelBuilder(Product entity = null)
        {
            // Wraps the entity as given. With the default argument, the ProductModel constructor
            // receives null.
            return new ProductModel(entity);
        }

        /// <summary>
        ///     Carga la lista de campos exportables
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base call runs first so its other work still happens. Its value of
            // ExportableFields does not survive, because both branches below assign a new list.
            base.LoadExportableFields();
            // The check is made each time this method runs, so the chosen list follows the result
            // at the moment fields are loaded.
            if (Components.CustomizedCode.IsWELVIVIO())
            {
                // Eleven columns whose third argument runs 0 to 10 in order. Product code, first
                // description, first dimension and grammage come from the entity. Internal and
                // external stock with their UDC figures, incoming purchase orders and the two
                // consumed quantities come from the model.
                ExportableFields = new()
                {
                    new(Properties.Resources.Entities_Default_Properties_Code_Label, x => x.Entity.Code, 0),
                    new(Properties.Resources.Entities_Default_Properties_Description_Label,
                        x => x.Entity.Description1, 1),
                    new(Properties.Resources.Entities_Default_Properties_Dimension_Label, x => x.Entity.Dimension1, 2),
                    new(Properties.Resources.Entities_PaperType_Properties_Grammage_Label, x => x.Entity.Grammage, 3),
                    new(Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportInternalDepositsStock_Label,
                        x => x.PrevisionsInternalDepositsStock, 4),
                    new(Properties.Resources.Products_Product_InternalDepositsStockUDC_Label,
                        x => x.InternalDepositsStockUDC, 5),
                    new(Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportExternalDepositsStock_Label,
                        x => x.PrevisionsExternDepositsStock, 6),
                    new(Properties.Resources.Products_Product_ExternalDepositsStockUDC_Label,
                        x => x.ExternDepositsStockUDC, 7),
                    new(Properties.Resources.Entities_PaperPrevisionProducts_PurchaseOrdersIncoming_Label,
                        x => x.PurchaseOrdersIncoming, 8),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumedQuantity_Label,
                        x => x.ConsumedQuantity, 9),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumedQuantityWithDivisor_Label,
                        x => x.ConsumedQuantityWithDivisor, 10)
                };

            }
            else
            {
                // 31 columns. The third argument starts 0, 3, 5 and then runs 6 to 33, so 1, 2 and
                // 4 are not used. Compared with the list above, it adds the product group,
                // external code, second and third descriptions and dimensions, alarm and minimum
                // stock, late arrivals, and purchase orders split into 7, 14, 21, 28 and over-28
                // day buckets. It also adds consumption days, per-day consumption, stock and order
                // covering, needed stock, quantity to order and prevision days. It has no incoming
                // purchase orders column.
                ExportableFields = new()
                {
                    new(Properties.Resources.Entities_Product_Properties_ProductGroup_Label,
                        x => x.ProductGroupDescription, 0),
                    new(Properties.Resources.Entities_Default_Properties_Code_Label, x => x.Entity.Code, 3),
                    new(Properties.Resources.Entities_Default_Properties_ExternalCode_Label,
                        x => x.Entity.ExternalCode, 5),
                    new(Properties.Resources.Entities_Default_Properties_Description_Label,
                        x => x.Entity.Description1, 6),
                    new(Properties.Resources.Entities_Product_Properties_Description2_Label,
                        x => x.Entity.Description2, 7),
                    new(Properties.Resources.Entities_Product_Properties_Description3_Label,
                        x => x.Entity.Description3, 8),
                    new(Properties.Resources.Entities_Default_Properties_Dimension_Label, x => x.Entity.Dimension1, 9),
                    new(Properties.Resources.Entities_Default_Properties_Dimension2_Label, x => x.Entity.Dimension2, 10),
                    new(Properties.Resources.Entities_Default_Properties_Dimension3_Label, x => x.Entity.Dimension3, 11),
                    new(Properties.Resources.Entities_PaperType_Properties_Grammage_Label, x => x.Entity.Grammage, 12),
                    new(Properties.Resources.Entities_Product_Properties_AlarmStock_Label, x => x.Entity.AlarmStock, 13),
                    new(Properties.Resources.Entities_Product_Properties_MinimumStock_Label,
                        x => x.Entity.MinimumStock, 14),
                    new(Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportInternalDepositsStock_Label,
                        x => x.PrevisionsInternalDepositsStock, 15),
                    new(Properties.Resources.Products_Product_InternalDepositsStockUDC_Label,
                        x => x.InternalDepositsStockUDC, 16),
                    new(Properties.Resources.Entities_ProductionOrderRow_Properties_StocksReportExternalDepositsStock_Label,
                        x => x.PrevisionsExternDepositsStock, 17),
                    new(Properties.Resources.Products_Product_ExternalDepositsStockUDC_Label,
                        x => x.ExternDepositsStockUDC, 18),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_LatePurchaseOrders_Label,
                        x => x.LateArrivalsQuantity, 19),
                    new(Properties.Resources.Entities_PaperPrevisionProducts_PurchaseOrdersIn7Days_Label,
                        x => x.PurchaseOrdersIn7Days, 20),
                    new(Properties.Resources.Entities_PaperPrevisionProducts_PurchaseOrdersIn14Days_Label,
                        x => x.PurchaseOrdersIn14Days, 21),
                    new(Properties.Resources.Entities_PaperPrevisionProducts_PurchaseOrdersIn21Days_Label,
                        x => x.PurchaseOrdersIn21Days, 22),
                    new(Properties.Resources.Entities_PaperPrevisionProducts_PurchaseOrdersIn28Days_Label,
                        x => x.PurchaseOrdersIn28Days, 23),
                    new(Properties.Resources.Entities_PaperPrevisionProducts_PurchaseOrdersOver28Days_Label,
                        x => x.PurchaseOrdersOver28Days, 24),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumedQuantity_Label,
                        x => x.ConsumedQuantity, 25),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumedQuantityWithDivisor_Label,
                        x => x.ConsumedQuantityWithDivisor, 26),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumptionDays_Label,
                        x => x.ConsumptionDays, 27),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ConsumedQuantityPerDay_Label,
                        x => x.ConsumedQuantityPerDay, 28),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_StockCovering_Label,
                        x => x.StockCovering, 29),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_OrdersCovering_Label,
                        x => x.OrdersCovering, 30),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_NeededStock_Label,
                        x => x.NeededStock, 31),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_ToOrder_Label,
                        x => x.ToOrder, 32),
                    new(Properties.Resources.Entities_PaperPrevisionsProductsReportFilter_Properties_PrevisionDays_Label,
                        x => x.PrevisionDays, 33)
                };
            }
        }

        #endregion
    }
}
