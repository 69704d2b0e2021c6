/*
 * Defines which columns can be exported for product transaction rows in the turnover report, and
 * in what order. Each row is a ProductTransactionRow entity wrapped in a
 * ProductTransactionRowModel by ModelBuilder. Both constructors hand their data source to
 * DynaExportViewModel and then call LoadUserDynaExportableFields. LoadExportableFields runs the
 * base version first and then replaces ExportableFields with a fixed list of 27 labelled column
 * selectors.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The two generic arguments pair the model type with its entity type. The field definitions
    /// below are built from the same pair, in reversed order.
    /// </summary>
    public class TurnoverProductTransactionRowsReportExportViewModel : DynaExportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// This constructor takes a paginator over entities, while the next one takes a ready-built
        /// sequence of models. Both pass false as the base's second argument.
        /// </summary>
        public TurnoverProductTransactionRowsReportExportViewModel(Paginator<ProductTransactionRow> paginator) : base(paginator, false)
        {
            // This runs only after the base constructor has finished, so it sees whatever state
            // the base set up from the paginator.
            LoadUserDynaExportableFields();
        }
        public TurnoverProductTransactionRowsReportExportViewModel(IEnumerable<ProductTransactionRowModel> query) : base(query, false)
        {
            // The call is repeated here so that both ways of building the view model end in the
            // same state.
            LoadUserDynaExportableFields();
        }
        /// <summary>
        /// The entity parameter defaults to null, so calling it with no argument passes null
        /// straight to the model constructor.
        /// </summary>
        public override ProductTransactionRowModel ModelBuilder(ProductTransactionRow entity = null) => new ProductTransactionRowModel(entity);
        /// <summary>
        /// This is an override, so it can be reached through a DynaExportViewModel reference as
        /// well as by direct calls.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base runs first, but the assignment at the end of this method replaces its
            // ExportableFields with a new collection.
            base.LoadExportableFields();
            // Each field takes a localized label from Resources, a selector on the model, and an
            // integer. The integers run from 0 to 26 in the same order as the list. Most selectors
            // read computed model properties such as TurnoverAmount or TotalMQ. The date,
            // transport date, value per unit and invoice price instead go through x.Entity, and
            // the two dates also go through its ProductTransaction. Adding or moving a field means
            // renumbering the fields after it to keep the integers in list order.
            ObservableCollection<DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>> exportableFields = new ObservableCollection<DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>>
            {
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductsReport_Properties_TransactionDocumentNumber_Label, x => x.TransactionDocumentNumber, 0),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Date_Label, x => x.Entity.ProductTransaction.DocumentDate, 1),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_TransportDate_Label, x => x.Entity.ProductTransaction.TransportDateTime, 2),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.ComboBoxes_ProductGroupTreatments_Items_ProductionOrder, x => x.OrderFullName, 3),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Customer_Label, x => x.CustomerFullName, 4),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Destination_Label, x => x.DestinationDescription, 5),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Order_Properties_CustomerOrderReference_Label, x => x.OrderCustomerReferenceString, 6),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_Product_Label, x => x.TurnoverProductDescription, 7),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_Code_Label, x=> x.ProductCode, 8),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_SalesOrder_Properties_CustomerReference_Label, x => x.ProductCustomerReference, 9),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_CommodityCategory_Label, x => x.ProductCategoryDescription, 10),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupDescription, 11),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Bom_Properties_CutterCode_Label, x => x.CutterCode, 12),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Bom_Properties_CutterDescription_Label, x => x.CutterDescription, 13),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_InvoiceNumber_Label, x => x.InvoiceNumber, 14),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_InvoiceDate_Label, x => x.InvoiceDate, 15),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Quantity_Label, x => x.TurnoverMainQuantity, 16),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_ValuePerUnit_Label, x => x.Entity.ValuePerUnit, 17),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_InvoiceQuantity_Label, x=> x.TurnoverInvoiceQuantity, 18),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_InvoicePrice_Label, x=> x.Entity.InvoiceValuePerUnit, 19),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransactionRow_Properties_Amount_Label, x => x.TurnoverAmount, 20),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_QuoteRow_Properties_ConaiWeight_Label, x => x.NetWeight, 21),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_M2Unit, x=> x.UnitMQ, 22),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Widget_Properties_M2_Label, x=> x.TotalMQ, 23),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Widget_Properties_AmountVAUnit_Label, x => x.AmountVAPerPiece, 24),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Widget_Properties_AmountVA_Label, x=> x.TotalAmountVA, 25),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_Certification_Label, x => x.CertificationCodeDescription, 26),
            };
            // This swaps in a whole new collection object rather than changing the existing one in
            // place.
            ExportableFields = exportableFields;
        }
    }
}
