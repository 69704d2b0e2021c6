/*
 * Defines the export columns for sub-contractor purchase order row status items of the nested
 * SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem type. The constructor gives
 * the row collection to the base export view model and then calls
 * LoadUserBaseViewExportableFields. LoadExportableFields runs the base version before installing
 * its own field list. Most fields read through the item's Status object, while the two closed-flag
 * columns read translated values held on the item itself. Headers come from application resource
 * keys, and two of them are built by joining two resource strings.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.ProductTransactionStatusManagement
{
    public class SubContractorPurchaseOrderRowStatusExportViewModel : BaseViewExportViewModel<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>
    {
        /// <summary>
        /// The base constructor runs first, so the collection is stored by the base before
        /// LoadUserBaseViewExportableFields runs in the body.
        /// </summary>
        public SubContractorPurchaseOrderRowStatusExportViewModel(ObservableCollection<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem> itemsCollection) : base(itemsCollection)
        {
            // Runs once per construction, after the base has received the collection.
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Builds a fresh list on every call, so the headers match the resource texts available at
        /// that moment.
        /// </summary>
        public override void LoadExportableFields()
        {
            // Base work comes first, and the assignment that ends this method overwrites its
            // effect on ExportableFields.
            base.LoadExportableFields();

            // Blank lines split the list into groups. These are: customer and supplier codes and
            // names; series and order identifiers; the purchase order date and the two closed
            // flags; product group, product and category; the ordered quantity plus the product
            // actually sent, with its production order, output ratio, expected consumption and
            // shipped quantity; and finally returned-not-worked, consumed, discarded, produced,
            // returned and progress. Every entry passes exportable:false. The two closed-flag
            // headers are the purchase order or production order label, a space and the IsClosed
            // label. For example, the purchase order column header is the PurchaseOrders menu text
            // followed by " " and the closed label.
            ObservableCollection<BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>> exportableFields = new ObservableCollection<BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>>
            {
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), x => x.Status.CustomerCode, 0, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label"), x => x.Status.CustomerName1, 1, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Supplier.Properties.SupplierCode.Label"), x => x.Status.SupplierCode, 2, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label"), x => x.Status.SupplierName1, 3, exportable:false),

                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Default.Properties.SeriesCode.Label"), x => x.Status.SeriesCode, 4, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Default.Properties.Series.Label"), x => x.Status.SeriesDescription, 5, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.PurchaseOrders.Text"), x => x.Status.PurchaseOrderFullName, 6, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("ComboBoxes.ProductGroupTreatments.Items.ProductionOrder"), x => x.Status.ProductionOrderFullName, 7, exportable:false),

                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("InboundProductTransactionRowsReport.PurchaseOrderDocumentDate.Label"), x => x.Status.PurchaseOrderDocumentDate, 8, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.PurchaseOrders.Text")+
                    " "+App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label"), x => x.TranslatedPurchaseOrderRowIsClosed, 9, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("ComboBoxes.ProductGroupTreatments.Items.ProductionOrder")+
                    " "+App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label"), x => x.TranslatedProductionOrderRowIsClosed, 10, exportable:false),

                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductGroupCode.Label"), x => x.Status.ProductGroupCode, 11, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.ProductValues.Properties.ProductGroup.Label"), x => x.Status.ProductGroupDescription, 12, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), x => x.Status.ProductCode, 13, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductDescription.Label"), x => x.Status.ProductDescription1, 14, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductCategoryCode.Label"), x => x.Status.ProductCategoryCode, 15, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label"), x => x.Status.ProductCategoryDescription, 16, exportable:false),

                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Delivery.Properties.OrderedQuantity.Label"), x => x.Status.PurchaseOrderRowMainQuantity, 17, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.PurchaseOrderRow.Properties.SentProductGroupCode.Label"), x => x.Status.QuantityProductGroupCode, 18, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.PurchaseOrderRow.Properties.SentProductCode.Label"), x => x.Status.QuantityProductCode, 19, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.PurchaseOrderRow.Properties.SentProductDescription.Label"), x => x.Status.QuantityProductDescription1, 20, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.PurchaseOrderRow.Properties.SentProductProductionOrder.Label"), x => x.Status.QuantityProductionOrderFullName, 21, exportable:false),
                
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Tools.Properties.Output.Label"), x => x.Status.ToSendOutputRatio, 21, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.PurchaseOrderRow.Properties.SentExpectedConsumption.Label"), x => x.Status.ToSendExpectedConsumption, 22, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Delivery.Properties.ShippedQuantity.Label"), x => x.Status.Sent, 23, exportable:false),

                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.ReturnedNotWorked.Label"), x => x.Status.ReturnedNotWorked, 24, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.ProductionOrderRowsStocksReport.Properties.UsedQuantity.Label"), x => x.Status.Consumed, 25, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.Prototype.Properties.ValidationStatus.Discarded.Label"), x => x.Status.Wasted, 26, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("ComboBoxes.DrCorrOutputOrderStatus.Items.Produced"), x => x.Status.Produced, 27, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.Returned.Label"), x => x.Status.Returned, 28, exportable:false),
                new BaseViewExportableField<SubContractorStatusReport.SubContractorPurchaseOrderRowStatusItem>(App.Resources.GetByKey("Entities.ProductValues.Properties.Progress.Label"), x => x.Status.Progress, 29, exportable:false),
            };

            // The selectors are lambdas, so they are not run while this list is built. A row whose
            // Status is null only fails with a NullReferenceException when one of the x.Status
            // columns is read, so every exported row needs a non-null Status. The two translated
            // closed-flag columns do not go through Status.
            ExportableFields = exportableFields;
        }
    }
}
