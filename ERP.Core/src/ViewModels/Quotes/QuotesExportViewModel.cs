/*
 * Defines the exportable columns for sales quote rows. The source is either a paginator over
 * QuoteRow entities or a ready sequence of QuoteRowModel objects. Each constructor calls
 * LoadUserDynaExportableFields once the base is set up. LoadExportableFields provides the column
 * catalogue, each column being a resource label, a selector reading the row model, and a number.
 * Quote-level values such as dates and the header discount come through QuoteModel, and row values
 * come through the row model's formatted strings.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Paginator;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.Quotes
{
    public class QuotesExportViewModel : DynaExportViewModel<QuoteRowModel, QuoteRow>
    {
        public QuotesExportViewModel(Paginator<QuoteRow> paginator) : base(paginator)
        {
            LoadUserDynaExportableFields();
        }

        public QuotesExportViewModel(IEnumerable<QuoteRowModel> query) : base(query)
        {
            LoadUserDynaExportableFields();
        }

        public override QuoteRowModel ModelBuilder(QuoteRow entity = null)
        {
            // Each exported entity becomes a QuoteRowModel, which gives selectors access to both
            // Entity and formatted properties such as PriceString and QuoteModel.
            return new QuoteRowModel(entity);
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();
            // Eighteen columns, whose numbers run from 1 to 18 in the order listed. Selectors
            // going through Entity.Quote need the quote and its customer, payment method, carriage
            // type and transport type loaded and non-null when the value is read.
            var DocumentDate = new ObservableCollection<DynaExportableField<QuoteRow, QuoteRowModel>>
            {
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.Entity.Quote.DocumentNumber, 1),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.QuoteModel.DocumentDateString, 2),

                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Default_Properties_Customer_Label, x => x.Entity.Quote.Customer.Name1, 3),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_Order_Properties_CustomerReference_Label, x => x.Entity.Quote.CustomerReference, 4),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_Customer_Properties_PaymentMethod_Label, x => x.Entity.Quote.PaymentMethod.Description, 5),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_Customer_Properties_CarriageType_Label, x => x.Entity.Quote.CarriageType.Description, 6),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_Customer_Properties_TransportType_Label, x => x.Entity.Quote.TransportType.Description, 7),

                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_SalesOrderRow_Properties_Discounts_Label, x => x.QuoteModel.HeaderDiscountString, 8),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Quotes_QuotesEditableList_NoticeDate_Text, x => x.QuoteModel.NoticeDateString, 9),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_PaperTypeCatalog_Properties_ExpirationDate_Label, x => x.QuoteModel.ExpirationDateString, 10),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupDescription, 11),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_Product_Properties_Description_Label, x => x.ProductDescription1, 12),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 13),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 14),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_MainQuantity_Label, x => x.QuantityString, 15),

                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_CustomerRow_Properties_Price_Label, x => x.PriceString, 16),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_SalesOrderRow_Properties_RowDiscounts_Label, x => x.RowDiscountString, 17),
                new DynaExportableField<QuoteRow, QuoteRowModel>(ERP.Core.Properties.Resources.Entities_Quote_Properties_ClosingCode_Label, x => x.ClosingCodeFullName, 18)


            };
            // Replaces whatever ExportableFields held, including anything the base call set, with
            // this list alone.
            ExportableFields = DocumentDate;
        }
    }
}
