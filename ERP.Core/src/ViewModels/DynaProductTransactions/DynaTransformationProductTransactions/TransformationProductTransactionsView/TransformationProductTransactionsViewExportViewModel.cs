/*
 * Defines the columns available when exporting transformation product transaction rows. Each
 * column pairs a localized header, looked up by resource key, with a selector that reads one value
 * from a TransformationProductTransactionRowItem. The first five columns reach through the row's
 * parent TransformationProductTransactionItem for document-level data such as number, date,
 * deposit, holder and user. The rest read the row's own product, quantity, waste, lot and weight
 * values. The constructor passes the rows to the base class and then calls
 * LoadUserBaseViewExportableFields; the column list itself is built by the LoadExportableFields
 * override.
 */
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView
{
    /// <summary>
    /// Export view model bound to TransformationProductTransactionRowItem, so every selector below
    /// receives one row and returns the value for one cell.
    /// </summary>
    public class TransformationProductTransactionsViewExportViewModel : BaseViewExportViewModel<TransformationProductTransactionRowItem>
    {
        /// <summary>
        /// The rows arrive as an ObservableCollection and go straight to the base constructor.
        /// LoadUserBaseViewExportableFields runs only after that base construction has finished.
        /// </summary>
        public TransformationProductTransactionsViewExportViewModel(ObservableCollection<TransformationProductTransactionRowItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Builds a fresh list of 32 columns on every call and publishes it only at the end.
        /// Calling it again produces a new list rather than adding to the existing one.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base implementation runs first. Whatever it leaves in ExportableFields is
            // superseded by the assignment at the end of this method.
            base.LoadExportableFields();
            // Collected in a local list so that ExportableFields is set once with the complete
            // set, instead of changing with each Add.
            ObservableCollection<BaseViewExportableField<TransformationProductTransactionRowItem>> exportableFields = new ObservableCollection<BaseViewExportableField<TransformationProductTransactionRowItem>>();
            // The third argument counts up from 0 for the first column to 31 for the last, in the
            // same order as the Add calls. The fourth argument is false for every column.
            // Inserting a column means renumbering the entries after it.
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.TransformationProductTransactionItem.DocumentNumber, 0, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.EmissionDate.Label"), x => x.TransformationProductTransactionItem.DocumentDate, 1, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.DepositLocation.Properties.Deposit.Label"), x => x.TransformationProductTransactionItem.DepositDescription, 2, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.Holder.Label"), x => x.TransformationProductTransactionItem.HolderName1, 3, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Login.Username.Label"), x => x.TransformationProductTransactionItem.Username, 4, false));
            // From here on, the selectors read properties of the row itself rather than of its
            // parent transaction item.
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"), x => x.RowNumber, 5, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"), x => x.ProductionOrder, 6, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"), x => x.ProductionOrderCustomer, 7, false));
            // This header comes from a combo box resource key, not an entity property key, but it
            // is looked up the same way.
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("ComboBoxes.PalletsInvetoryAddFilterParameters.ProductGroup.Box"), x => x.ProductGroupDescription, 8, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Quality.Properties.Product.Label"), x => x.Product, 9, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"), x => x.ProductCategoryDescription, 10, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), x => x.Description1, 11, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), x => x.Description2, 12, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), x => x.Description3, 13, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension1.Label"), x => x.Dimension1, 14, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension2.Label"), x => x.Dimension2, 15, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Default.Properties.BaseDimension3.Label"), x => x.Dimension3, 16, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"), x => x.MainQuantity, 17, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.MainMeasureUnit.Label"), x => x.MainMeasureUnitDescription, 18, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"), x => x.AlternativeQuantity, 19, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.AlternativeMeasureUnit.Label"), x => x.AlternativeMeasureUnitDescription, 20, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.UdcNumber.Label"), x => x.UdcNumber, 21, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.FirstWaste.Label"), x => x.FirstWaste, 22, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.FirstWasteQuantity.Label"), x => x.FirstWasteQuantity, 23, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.SecondWaste.Label"), x => x.SecondWaste, 24, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.SecondWasteQuantity.Label"), x => x.SecondWasteQuantity, 25, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ThirdWaste.Label"), x => x.ThirdWaste, 26, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ThirdWasteQuantity.Label"), x => x.ThirdWasteQuantity, 27, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.SupplierLot.Label"), x => x.SupplierLot, 28, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"), x => x.Certification, 29, false));
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"), x => x.Declaration, 30, false));
            // This is the only header taken from the strongly typed Core.Properties.Resources
            // class; all the others go through App.Resources.GetByKey with a string key.
            exportableFields.Add(new BaseViewExportableField<TransformationProductTransactionRowItem>(Core.Properties.Resources.DeclarationsReport_BomWeightKgReal_Label, x => x.RealWeight, 31, false));
            // Publishes all 32 entries in one assignment.
            ExportableFields = exportableFields;
        }
    }
}
