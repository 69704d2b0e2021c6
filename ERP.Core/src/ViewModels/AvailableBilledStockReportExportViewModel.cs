/*
 * Sets up the export for the available billed stock report, pairing ProductTransactionRow entities
 * with ABSProductTransactionRowModel row wrappers. The view model can be fed either a paginator of
 * entities or a ready sequence of row models. Both constructors end by loading the user's export
 * field selection. ModelBuilder turns an entity into a row model, and LoadExportableFields
 * supplies the full ordered list of candidate columns, each a localized label plus a selector over
 * the row model.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Core.Properties;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The base class takes the row model first and the entity second, while DynaExportableField
    /// below takes them in the opposite order, entity then model.
    /// </summary>
    public class AvailableBilledStockReportExportViewModel : DynaExportViewModel<ABSProductTransactionRowModel, ProductTransactionRow>
    {

        #region Constructor

        /// <summary>
        /// Accepts entities through a paginator rather than already built row models.
        /// </summary>
        public AvailableBilledStockReportExportViewModel(Paginator<ProductTransactionRow> paginator) : base(paginator)
        {
            // Runs only after the base constructor has returned, so whatever the base sets up from
            // the paginator is in place before the user's field selection is loaded.
            LoadUserDynaExportableFields();
        }
        /// <summary>
        /// Accepts ready ABSProductTransactionRowModel instances instead of entities.
        /// </summary>
        public AvailableBilledStockReportExportViewModel(IEnumerable<ABSProductTransactionRowModel> query) : base(query)
        {
            // Repeated here so that both construction paths load the user's field selection.
            LoadUserDynaExportableFields();
        }
        #endregion
        /// <summary>
        /// The entity is passed unchanged to the model constructor, including the null that the
        /// default argument supplies, and every call creates a new wrapper.
        /// </summary>
        public override ABSProductTransactionRowModel ModelBuilder(ProductTransactionRow entity = null)
        {
            return new ABSProductTransactionRowModel(entity);
        }

        public override void LoadExportableFields()
        {
            // The base method still runs first, but any collection it assigns to ExportableFields
            // is replaced by the assignment that follows.
            base.LoadExportableFields();
            // Twenty-two columns, whose ordinal arguments run from 0 to 21 in list order. They
            // cover the order and product data, three dimensions, category and holder, then
            // initial, loaded, unloaded and final stock repeated as unsuffixed, KG and M2
            // quantities, with the billed stock value last. Some selectors read properties of the
            // model, while others walk the wrapped entity, as in x.Entity.Product.Description1 or
            // x.Entity.ProductCategory.Description.
            ExportableFields = new ObservableCollection<DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>>
            {
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_Default_Properties_Order_Label, x => x.ProductionOrderRowString, 0),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_Default_Properties_Code_Label, x => x.ProductCode, 1),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_Product_Properties_Description_Label, x => x.Entity.Product.Description1, 2),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_Product_Properties_Description2_Label, x => x.Entity.Product.Description2, 3),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_Default_Properties_Dimension_Label, x => x.Entity.Dimension1, 4),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_Default_Properties_Dimension2_Label, x => x.Entity.Dimension2, 5),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_Default_Properties_Dimension3_Label, x => x.Entity.Dimension3, 6),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_Product_Properties_ProductCategory_Label, x => x.Entity.ProductCategory.Description, 7),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderName, 8),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_InitialStock_Label, x => x.InitialStock, 9),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_LoadedQuantity_Label, x => x.Load, 10),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label, x => x.Unload, 11),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_FinalStock_Label, x => x.FinalStock, 12),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_InitialStockKG_Label, x => x.InitialStockKG, 13),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_LoadedQuantityKG_Label, x => x.LoadKG, 14),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_UnloadedQuantityKG_Label, x => x.UnloadKG, 15),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_FinalStockKG_Label, x => x.FinalStockKG, 16),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_InitialStockM2_Label, x => x.InitialStockM2, 17),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_LoadedQuantityM2_Label, x => x.LoadM2, 18),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_UnloadedQuantityM2_Label, x => x.UnloadM2, 19),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_FinalStockM2_Label, x => x.FinalStockM2, 20),
                new DynaExportableField<ProductTransactionRow, ABSProductTransactionRowModel>(Resources.Entities_ProductionOrderRow_Properties_OnStockValue_Label, x => x.BilledStockValue, 21)
            };
        }
    }
}
