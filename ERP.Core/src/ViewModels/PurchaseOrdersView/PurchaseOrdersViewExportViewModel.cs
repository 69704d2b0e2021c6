/*
 * Builds the list of columns that can be exported from the purchase order rows view. Each column
 * pairs a localized header text with an expression that reads one value from a
 * PurchaseOrderRowItem, plus a sequential integer. The constructor passes the row collection to
 * the generic export base and then calls LoadUserBaseViewExportableFields. LoadExportableFields
 * first runs the base implementation and then assigns a newly built 44-entry list to
 * ExportableFields. Some columns read values through the row's PurchaseOrderItem and others read
 * properties of the row itself, so rows that share a PurchaseOrderItem repeat the same values in
 * the columns of the first kind.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using ERPResources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.PurchaseOrdersView
{
    /// <summary>
    /// Closes the generic export base over PurchaseOrderRowItem, so every selector defined below
    /// receives a single row as its parameter and the base works with items of that type.
    /// </summary>
    public class PurchaseOrdersViewExportViewModel : BaseViewExportViewModel<PurchaseOrderRowItem>
    {
        /// <summary>
        /// The item collection is handed to the base constructor unchanged, and that base
        /// constructor runs before this body. The call below therefore happens only after the base
        /// part of the object has received the collection.
        /// </summary>
        public PurchaseOrdersViewExportViewModel(
            ObservableCollection<PurchaseOrderRowItem> itemsCollection) : base(itemsCollection)
        {
            // This is the last step of construction, so it runs once the base constructor has
            // finished; what it loads is decided by the base type.
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Defines the purchase order columns. Each lambda is cast to
        /// Expression&lt;Func&lt;PurchaseOrderRowItem, object&gt;&gt; so that it has a target type
        /// and compiles to an expression tree rather than to a plain delegate. Because the declared
        /// result is object, any property of a value type is wrapped in a conversion to object
        /// inside that tree. The list is only built and assigned after the base implementation has
        /// returned.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base call stays first. If it assigns ExportableFields, that value is overwritten
            // at the end of this method, so the columns defined here are what remains in the
            // property once the method returns.
            base.LoadExportableFields();

            // Collection expression that fills a new ObservableCollection. The third argument runs
            // from 0 to 43 in list order, with no gaps and no repeats, so a column appended at the
            // end would take 44. Headers are looked up by key through App.Resources.GetByKey,
            // except entry 41, which reads the ERPResources property directly. Several keys belong
            // to other entities or to combo box items, such as Customer, DepositLocation and
            // ComboBoxes, so editing those texts also changes the headers shown here.
            ObservableCollection<BaseViewExportableField<PurchaseOrderRowItem>> retFields
                =
            [
                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.DocumentNumber
                        ),
                        0),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.EmissionDate.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.DocumentDate
                        ),
                        1),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.SupplierName
                        ),
                        2),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.DepositLocation.Properties.Deposit.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.DepositDescription
                        ),
                        3),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.PaymentMethodDescription
                        ),
                        4),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.TransportTypeDescription
                        ),
                        5),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.CarriageTypeDescription
                        ),
                        6),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.CurrencyDescription
                        ),
                        7),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.ExchangeRateValue
                        ),
                        8),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Customer.Properties.Discount.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.Discounts
                        ),
                        9),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.PurchaseOrder.Properties.PurchaseRequestReference.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.RDA
                        ),
                        10),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Default.Properties.Status.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.TranslatedState
                        ),
                        11),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Login.Username.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.Username
                        ),
                        12),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("ComboBoxes.EstimateStructureDetailTypes.Items.Total"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.Total
                        ),
                        13),

                new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Default.Properties.CurrencyTotal.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.ExchangedTotal
                        ),
                        14),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.RowNumber
                        ),
                        15),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Default.Properties.Order.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.ProductionOrderDocumentNumber
                        ),
                        16),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Product.Properties.CustomerReference.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.ProductCustomerReference
                        ),
                        17),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductValues.Properties.ProductGroup.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.ProductGroupDescription
                        ),
                        18),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Product.Properties.Code.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.ProductCode
                        ),
                        19),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.PurchaseCatalogs.Properties.ProductCategory.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.ProductCategoryDescription
                        ),
                        20),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Product.Properties.Description.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.Description1
                        ),
                        21),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.Description2
                        ),
                        22),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.Description3
                        ),
                        23),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.Dimensions
                        ),
                        24),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.MainQuantity
                        ),
                        25),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Product.Properties.ShortMainMeasureUnit.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.MainMeasureUnitDescription
                        ),
                        26),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.AlternativeQuantity
                        ),
                        27),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Product.Properties.ShortAlternativeMeasureUnit.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.AlternativeMeasureUnitDescription
                        ),
                        28),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceQuantity.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.InvoiceQuantity
                        ),
                        29),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Product.Properties.ShortInvoiceMeasureUnit.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.InvoiceMeasureUnitDescription
                        ),
                        30),

                 new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortMainValuePerUnit.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.ValuePerUnit
                        ),
                        31),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortAlternativeValuePerUnit.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.AlternativeValuePerUnit
                        ),
                        32),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.ShortInvoiceValuePerUnit.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.InvoiceValuePerUnit
                        ),
                        33),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.Discount
                        ),
                        34),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.DeliveryDate.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.DeliveryDate
                        ),
                        35),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.PurchaseOrders.Properties.Delivered.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.Delivered
                        ),
                        36),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.CertificationDescription
                        ),
                        37),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.DeclarationDescription
                        ),
                        38),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DiscountAmount.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.ExchangedDiscountAmount
                        ),
                        39),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.IsClosed
                        ),
                        40),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        ERPResources.Entities_Default_Properties_Series_Label,
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.SeriesDescription
                        ),
                        41),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("EntityTypes.QualitySuppliers.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.QualitySupplierDescription
                        ),
                        42),

                  new BaseViewExportableField<PurchaseOrderRowItem>(
                        App.Resources.GetByKey("Entities.PurchaseOrder.Properties.Reason.Label"),
                        (Expression<Func<PurchaseOrderRowItem, object>>)
                        (
                            x => x.PurchaseOrderItem.PurchaseOrderReasonDescription
                        ),
                        43),
            ];

            // Assigns the whole collection in one step rather than adding to an existing one.
            // Entries 0 to 14, 41 and 43 read through x.PurchaseOrderItem; the others read the row
            // directly. Similarly named columns read different properties: entry 9 reads
            // PurchaseOrderItem.Discounts while 34 reads the row's Discount and 39 reads
            // ExchangedDiscountAmount, and entries 13 and 14 read Total and ExchangedTotal.
            ExportableFields = retFields;
        }
    }
}
