/*
 * Builds the set of quote-row columns that can be exported, each pairing a localized header, a
 * selector that reads a value from a QuoteRowItem, and a position number. The constructor hands
 * the row collection to the base export view model and then calls the inherited
 * LoadUserBaseViewExportableFields. LoadExportableFields builds the whole column list from scratch
 * each time it runs and replaces ExportableFields with it at the end. Columns 0 to 9 read quote
 * header data through QuoteItem, so every row of one quote repeats the same values. Columns 10 to
 * 19 read product, quantity, price and closing data from the row itself.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace ERP.Core.ViewModels.QuotesView
{
    public class QuotesViewExportViewModel : BaseViewExportViewModel<QuoteRowItem>
    {
        /// <summary>
        /// The base constructor receives the collection before the constructor body runs, so the
        /// rows are already in place when LoadUserBaseViewExportableFields is called.
        /// </summary>
        public QuotesViewExportViewModel(ObservableCollection<QuoteRowItem> itemsCollection)
            : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// The base implementation runs first, and this method then overwrites ExportableFields, so
        /// only the columns added here remain afterwards.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // The columns are gathered in a local collection and assigned once at the end. The
            // property therefore changes a single time, to the complete twenty-column list,
            // instead of passing through partial states.
            ObservableCollection<BaseViewExportableField<QuoteRowItem>> auxExportableFields = new ObservableCollection<BaseViewExportableField<QuoteRowItem>>();

            // The third argument numbers the columns consecutively from 0 in the order they are
            // added, from 0 for the document number here to 19 for the closing code. A new column
            // needs a number that fits this sequence.
            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"),
                                                    x => x.QuoteItem.DocumentNumber,
                                                    0));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.EmissionDate.Label"),
                                                    x => x.QuoteItem.DocumentDate,
                                                    1));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"),
                                                    x => x.QuoteItem.CustomerName1,
                                                    2));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Order.Properties.CustomerReference.Label"),
                                                    x => x.QuoteItem.CustomerReference,
                                                    3));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"),
                                                    x => x.QuoteItem.PaymentMethodDescription,
                                                    4));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"),
                                                    x => x.QuoteItem.TransportTypeDescription,
                                                    5));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"),
                                                    x => x.QuoteItem.CarriageTypeDescription,
                                                    6));

            // This discount column reads the quote-level QuoteItem.Discounts. It is a different
            // value from the row-level Discounts at position 17, which uses another label key.
            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Customer.Properties.Discount.Label"),
                                                    x => x.QuoteItem.Discounts,
                                                    7));

            // This header text comes from a Quotes list text key instead of an Entities property
            // label like the other columns.
            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Quotes.QuotesEditableList.NoticeDate.Text"),
                                                    x => x.QuoteItem.NoticeDate,
                                                    8));

            // The expiration header reuses the label key of the PaperTypeCatalog entity.
            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.ExpirationDate.Label"),
                                                    x => x.QuoteItem.ExpirationDate,
                                                    9));

            // From this position on, each selector reads a property of the QuoteRowItem directly
            // instead of going through QuoteItem.
            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"),
                                                    x => x.ProductGroupDescription,
                                                    10));

            // The code and the three descriptions at positions 11 to 14 are separate columns, so
            // each description line can be exported on its own.
            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Code.Label"),
                                                    x => x.ProductCode,
                                                    11));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"),
                                                    x => x.ProductDescription1,
                                                    12));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"),
                                                    x => x.ProductDescription2,
                                                    13));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"),
                                                    x => x.ProductDescription3,
                                                    14));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"),
                                                    x => x.Quantity,
                                                    15));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label"),
                                                    x => x.Price,
                                                    16));

            // This is the row-level Discounts, which is separate from the quote-level value at
            // position 7.
            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"),
                                                    x => x.Discounts,
                                                    17));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Default.Properties.IsClosed.Label"),
                                                    x => x.IsClosed,
                                                    18));

            auxExportableFields.Add(new BaseViewExportableField<QuoteRowItem>(App.Resources.GetByKey("Entities.Quote.Properties.ClosingCode.Label"),
                                                    x => x.ClosingCodeDescription,
                                                    19));

            // A new collection instance is assigned here, so anything still holding the previous
            // collection keeps the old columns.
            ExportableFields = auxExportableFields;
        }
    }
}
