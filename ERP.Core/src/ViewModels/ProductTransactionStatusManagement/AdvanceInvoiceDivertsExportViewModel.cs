/*
 * Defines which columns of an advance-invoice list can be exported and how each column's value is
 * read from an item. The constructor hands the item collection to the generic export base and then
 * calls LoadUserBaseViewExportableFields. The LoadExportableFields override first runs the base
 * version. It then builds a new list of nineteen fields and replaces the ExportableFields property
 * with it. Each field pairs a header text from App.Resources with a selector over
 * AdvanceInvoiceItem and an integer numbered from 0 to 18 in the order the fields are added.
 */
using ERP.Utilities;
using System.Linq.Dynamic.Core;
using ERP.Database;
using ERP.Domain;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Windows;
using System.Data.Entity.Validation;
using System.Data.Entity.Infrastructure;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using System.Linq.Expressions;
using System.Windows.Input.StylusPlugIns;
using ERP.Core.ViewModels.AdvanceInvoiceDivertsReport;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.ProductTransactionStatusManagement
{
    /// <summary>
    /// This ViewModel is used for exporting purposes.
    /// </summary>
    public class AdvanceInvoiceDivertsExportViewModel : BaseViewExportViewModel<AdvanceInvoiceItem>
    {
        /// <summary>
        /// Public constructor of AdvanceInvoiceDivertsExportViewModel class.
        /// </summary>
        public AdvanceInvoiceDivertsExportViewModel(ObservableCollection<AdvanceInvoiceItem> itemsCollection) : base(itemsCollection)
        {
            // This runs only after base(itemsCollection) has finished, so whatever the base
            // constructor sets up from the collection is already in place when this call is made.
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Method that loads all exportable fields and assigns them to the ExportableFields property.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base implementation runs first. Whatever it may leave in the ExportableFields
            // property is overwritten by the assignment at the end of this method.
            base.LoadExportableFields();

            // This local collection has the same name as the property, so it hides the property
            // throughout the method. The property is reached only through the explicit this. at
            // the end.
            ObservableCollection<BaseViewExportableField<AdvanceInvoiceItem>> ExportableFields = new ObservableCollection<BaseViewExportableField<AdvanceInvoiceItem>>();

            // ---Add exportable fields---
            // Header
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), x => x.AdvanceInvoice.DocumentNumber, 0));
            // Each entry takes a header from a resource key, a selector and a number. For example,
            // for the entry at index 1 the header comes from the DocumentDate label key, and for
            // every item x the exported value is x.AdvanceInvoice.DocumentDate.
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"), x => x.AdvanceInvoice.DocumentDate, 1));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceNumber.Label"), x => x.AdvanceInvoice.InvoiceNumber, 2));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.Default.Properties.InvoiceDate.Label"), x => x.AdvanceInvoice.InvoiceDate, 3));
            // The percentage and the closed flag are read from properties on the AdvanceInvoice
            // object, as are all the selectors before the balance column.
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.SalesOrderRow.Properties.AdvanceInvoicePercentage.Label"), x => x.AdvanceInvoice.SalesOrderRowAdvanceInvoicePercentage, 4));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label"), x => x.AdvanceInvoice.SalesOrderRowIsClosed, 5));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label"), x => x.AdvanceInvoice.CustomerCode, 6));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label"), x => x.AdvanceInvoice.CustomerName1, 7));
            // The header for this column comes from a combo box item key rather than an entity
            // property label. Changing that resource entry therefore also renames this export
            // column.
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.SalesOrder"), x => x.AdvanceInvoice.OrderFullName, 8));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.ProductStock.Properties.OrderDate.Label"), x => x.AdvanceInvoice.OrderDate, 9));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.TransactionType.Properties.Reference.Label"), x => x.AdvanceInvoice.OrderCustomerReference, 10));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), x => x.AdvanceInvoice.ProductCode, 11));
            // The header key for this column has no Properties segment, unlike most keys in this
            // list. It is used exactly as written.
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.ProductCustomerReference.ProductCode.Label"), x => x.AdvanceInvoice.ProductCustomerReference, 12));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductDescription.Label"), x => x.AdvanceInvoice.ProductDescription1, 13));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), x => x.AdvanceInvoice.Description1, 14));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"), x => x.AdvanceInvoice.Description2, 15));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"), x => x.AdvanceInvoice.Description3, 16));
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.AmountValue.Label"), x => x.AdvanceInvoice.Amount, 17));
            // Balance is the only value read from the AdvanceInvoiceItem itself rather than from
            // its AdvanceInvoice. It closes the sequence at 18, so a new column added after it
            // would take 19.
            ExportableFields.Add(new BaseViewExportableField<AdvanceInvoiceItem>(App.Resources.GetByKey("Entities.Default.Properties.Balance.Label"), x => x.Balance, 18));
            // -------------------------------


            // Assign to ExportableFields property of BaseViewExportViewModel
            this.ExportableFields = ExportableFields;
        }
    }
}
