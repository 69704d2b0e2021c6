/*
 * Provides the export view of the production order row cost report, with a fixed list of
 * exportable columns read from cost models. The source is either a paginator of production order
 * rows or a sequence of cost models that is already built. Both constructors pass the source to
 * the base export class and then call LoadUserDynaExportableFields.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowCostsReportExportViewModel : DynaExportViewModel<ProductionOrderRowCostModel, ProductionOrderRow>
    {
        /// <summary>
        /// Takes rows through a paginator; both constructors pass false as the base's second
        /// argument.
        /// </summary>
        public ProductionOrderRowCostsReportExportViewModel(Paginator<ProductionOrderRow> paginator)
            : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Accepts prebuilt cost models, such as the lazy sequence GetOrderRowCosts yields, whose
        /// queries then run only when this sequence is enumerated.
        /// </summary>
        public ProductionOrderRowCostsReportExportViewModel(IEnumerable<ProductionOrderRowCostModel> query)
            : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Ignores the entity and returns an empty model; cost models get their values through
        /// their constructor instead.
        /// </summary>
        public override ProductionOrderRowCostModel ModelBuilder(ProductionOrderRow entity = null)
        {
            return new ProductionOrderRowCostModel();
        }

        public override void LoadExportableFields()
        {
            // Replaces the whole collection on each call. Each field pairs a resource label with a
            // selector on the cost model; the customer column reads Customer.Code, so the model's
            // Customer must be non-null when that selector runs.
            this.ExportableFields = new ObservableCollection<DynaExportableField<ProductionOrderRow, ProductionOrderRowCostModel>>
            {
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowCostModel>(Resources.Entities_Default_Properties_Customer_Label, x => x.Customer.Code, groupIndex: 0),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowCostModel>(Resources.Entities_Default_Properties_Description_Label, x => x.Description, groupIndex: 1),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowCostModel>(Resources.Entities_ProductionOrderRowRoutingStatus_Properties_ProducedQuantity_Label, x => x.ProducedQuantity, groupIndex: 2),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowCostModel>(Resources.Entities_ProductionOrderRow_Properties_SheetsAmount_Label, x=>x.NetSheetsAmount, groupIndex :3),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowCostModel>(Resources.Entities_ProductionOrderRow_Properties_ExternalProducedQuantity_Label, x => x.ExternalProducedQuantity, groupIndex: 4),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowCostModel>(Resources.Entities_ProductionOrderRow_Properties_ExternalProducedAmount_Label, x => x.ExternalProducedNetAmount, groupIndex: 5),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowCostModel>(Resources.Entities_ProductionOrderRow_Properties_SalesPrice_Label, x => x.SalesPrice, groupIndex: 5),
            };
        }
    }
}
