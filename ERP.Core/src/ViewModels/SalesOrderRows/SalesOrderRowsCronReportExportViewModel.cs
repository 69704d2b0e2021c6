/*
 * Exports sales order rows through the generic DynaExportViewModel. A query or a paginator of
 * SalesOrderRow entities is handed to the base, ModelBuilder wraps each entity in a
 * SalesOrderRowModel, and LoadExportableFields defines the columns that are read from those
 * models. Both constructors then call the base class's LoadUserDynaExportableFields.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.SalesOrderRows
{
    /// <summary>
    /// The generic arguments bind the export to SalesOrderRow entities that are read through
    /// SalesOrderRowModel, so every field selector below receives a SalesOrderRowModel.
    /// </summary>
    public class SalesOrderRowsCronReportExportViewModel : DynaExportViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        #region [ CONSTRUCTORS ]

        /// <summary>
        /// The paginator and query constructors differ only in the source they hand to the base,
        /// and both pass false as the second base argument.
        /// </summary>
        public SalesOrderRowsCronReportExportViewModel(Paginator<SalesOrderRow> paginator) : base(paginator, false)
        {
            // Runs only after the base constructor has finished with the source, so the base state
            // is already in place.
            LoadUserDynaExportableFields();
        }

        public SalesOrderRowsCronReportExportViewModel(IQueryable<SalesOrderRow> query) : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        #endregion [ CONSTRUCTORS ]

        #region [ METHODS ]

        /// <summary>
        /// The entity passed in is wrapped as it is; with the default null, handling a missing
        /// entity is left to SalesOrderRowModel.
        /// </summary>
        public override SalesOrderRowModel ModelBuilder(SalesOrderRow entity = null)
        {
            return new SalesOrderRowModel(entity);
        }

        /// <summary>
        /// Replaces ExportableFields with a new collection instead of adding to the existing one,
        /// so calling this again discards earlier entries.
        /// </summary>
        public override void LoadExportableFields()
        {
            // Lists 21 fields, each pairing a localized resource label with a selector and an
            // index that runs from 0 to 20 in declaration order. Blank lines group them as
            // document, customer and shipping, product, ordered quantities, produced, returned and
            // shipping quantities, price and amounts, then UDC and stock. Only the Price column
            // reads the entity directly through x.Entity.Price; every other selector reads a
            // SalesOrderRowModel member.
            ExportableFields = new ObservableCollection<DynaExportableField<SalesOrderRow, SalesOrderRowModel>>
            {
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.FullName, 0),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.OrderDocumentDate, 1),

                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Bom_Properties_CustomerFullName_Label, x => x.CustomerFullName, 2),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_SalesOrderRow_Properties_FirstNotReferencedShippingDate_Label, x => x.FirstNotReferencedShippingDate, 3),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Order_Properties_CustomerReferences_Label, x => x.ReportCustomerReferenceString, 4),

                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Product_Properties_Product_Label, x => x.ProductFullName, 5),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Order_Properties_ProductCustomerReference_Label, x => x.ProductCustomerReference, 6),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Default_Properties_Description_Label, x => x.ProductDescription1, 7),

                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_ProductStock_Properties_OrderedQuantity_Label, x => x.OrderedQuantity, 8),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Widget_Properties_TotalMQ_Label, x => x.TotalMQ, 9),

                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Delivery_Properties_ProducedQuantity_Label, x => x.ProducedQuantity, 10),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Delivery_Properties_ReturnedQuantity_Label, x => x.ReturnedQuantity, 11),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_SalesOrderRow_Properties_ShippingQuantity_Label, x => x.ShippingQuantity, 12),

                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Default_Properties_Price_Label, x => x.Entity.Price, 13),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_ProductTransactionRow_Properties_Amount_Label, x => x.Amount, 14),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Widget_Properties_AmountVA_Label, x => x.AmountVA, 15),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Widget_Properties_AmountVAMQ_Label, x => x.AmountVAMQTotal, 16),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Widget_Properties_AmountVAUnit_Label, x => x.AmountVAUnit, 17),

                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_ProductTransaction_Properties_UdcNumber_Label, x => x.UdcNumber, 18),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_OnStockQuantity_Label, x => x.StockQuantity, 19),
                new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_SalesOrderRow_Properties_StockWeightKG_Label, x => x.StockWeightKG, 20),
            };
        }


        #endregion [ METHODS ]
    }
}
