/*
 * Describes the exportable columns for rows of GetSeriesChangeProductTransactionsResult. The
 * constructor passes the row collection to the generic export base and then calls
 * LoadUserBaseViewExportableFields. LoadExportableFields runs the base version and then builds a
 * new list of seventeen fields. Each field combines a header text from App.Resources, a selector
 * that reads one property directly from the result row, and an integer from 0 to 16. That list is
 * finally assigned to the ExportableFields property.
 */
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using ERP.Database;
using ERP.Utilities;
using System.Windows;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.ProductTransactionStatusManagement
{
    /// <summary>
    /// This ViewModel is used for exporting purposes.
    /// </summary>
    public class SeriesChangeProductTransactionsExportViewModel : BaseViewExportViewModel<GetSeriesChangeProductTransactionsResult>
    {
        /// <summary>
        /// Public constructor of SeriesChangeProductTransactionsExportViewModel class.
        /// </summary>
        public SeriesChangeProductTransactionsExportViewModel(ObservableCollection<GetSeriesChangeProductTransactionsResult> itemsCollection) : base(itemsCollection)
        {
            // This is called after the base constructor has received the collection, so the base
            // state built from it already exists at this point.
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Method that loads all exportable fields and assigns them to the ExportableFields property.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base version runs before the list is built. Anything it may assign to
            // ExportableFields is replaced by the final assignment in this method.
            base.LoadExportableFields();

            // The local variable shares its name with the property and hides it inside the method.
            // For that reason the closing assignment must use this. to reach the property.
            ObservableCollection<BaseViewExportableField<GetSeriesChangeProductTransactionsResult>> ExportableFields = new ObservableCollection<BaseViewExportableField<GetSeriesChangeProductTransactionsResult>>();

            // ---Add exportable fields---
            // Header
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.TransactionTypes.Text"), x => x.TransactionTypeDescription, 0));
            // Every selector in this list reads a top-level property of the result row. No nested
            // object lies between the row and the exported value.
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.DocumentNumber, 1));
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"), x => x.RowNumber, 2));
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"), x => x.DocumentDate, 3));
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderCode.Label"), x => x.HolderCode, 4));
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.ProductStock.Properties.HolderName.Label"), x => x.HolderName1, 5));
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.Pallet.Properties.DepositCode.Label"), x => x.DepositCode, 6));
            // Deposit code and description are a pair at indices 6 and 7. The description column
            // takes its header from the DepositFilter label key.
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label"), x => x.DepositDescription, 7));
            // Product
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.Default.Properties.SeriesCode.Label"), x => x.SeriesCode, 8));
            // The numbering continues from 8 after the header group. The Product comment above
            // only groups the lines visually and does not restart the sequence.
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.Default.Properties.Series.Label"), x => x.SeriesDescription, 9));
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.Default.Properties.Order.Label"), x => x.OrderNumber, 10));
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"), x => x.ProductGroupDescription, 11));
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), x => x.ProductCode, 12));
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.Product.Properties.Description1.Label"), x => x.Description1, 13));
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), x => x.Description2, 14));
            // Quantity exports MainQuantity, and the next column exports MainMeasureUnitCode. The
            // unit column's header comes from a main menu item key rather than an entity label.
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"), x => x.MainQuantity, 15));
            // This is the last column, at index 16, so a column appended after it would take 17.
            // The finished list is assigned to the property right after this line.
            ExportableFields.Add(new BaseViewExportableField<GetSeriesChangeProductTransactionsResult>(App.Resources.GetByKey("Views.MainWindow.Menu.Items.MeasureUnits.Text"), x => x.MainMeasureUnitCode, 16));
            // -------------------------------


            // Assign to ExportableFields property of BaseViewExportViewModel
            this.ExportableFields = ExportableFields;
        }
    }
}
