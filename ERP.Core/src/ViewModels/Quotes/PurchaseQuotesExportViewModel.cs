/*
 * Defines the exportable columns for purchase quote rows. The source is either a paginator over
 * entities or an already built sequence of models. Both constructors call
 * LoadUserDynaExportableFields right after the base constructor. LoadExportableFields supplies the
 * full column set, each column being a resource label, a selector over the row model, and a
 * number. The labels are a subset of those in the sales quote export, and a label that appears in
 * both exports carries the same number in each.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Domain.Components.Paginator;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.Quotes
{
    public class PurchaseQuotesExportViewModel : DynaExportViewModel<PurchaseQuoteRowModel, PurchaseQuoteRow>
    {
        public PurchaseQuotesExportViewModel(Paginator<PurchaseQuoteRow> paginator) : base(paginator)
        {
            LoadUserDynaExportableFields();
        }

        public PurchaseQuotesExportViewModel(IEnumerable<PurchaseQuoteRowModel> query) : base(query)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Wraps each exported entity in a purchase quote row model, so selectors can reach both
        /// the model's properties and its Entity.
        /// </summary>
        public override PurchaseQuoteRowModel ModelBuilder(PurchaseQuoteRow entity = null)
        {
            return new PurchaseQuoteRowModel(entity);
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();
            // Selectors that walk from Entity to PurchaseQuote, and then to PaymentMethod,
            // CarriageType or TransportType, need each of those references loaded and non-null
            // when the value is read. The three description columns come straight from the row
            // entity's Description1 to Description3.
            var DocumentDate = new ObservableCollection<DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>>
            {
                new DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.PurchaseQuoteModel.DocumentDateString, 2),
                new DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.Entity.PurchaseQuote.DocumentNumber, 1),
                new DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>(ERP.Core.Properties.Resources.Entities_Customer_Properties_PaymentMethod_Label, x => x.Entity.PurchaseQuote.PaymentMethod.Description, 5),
                new DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>(ERP.Core.Properties.Resources.Entities_Customer_Properties_CarriageType_Label, x => x.Entity.PurchaseQuote.CarriageType.Description, 6),
                new DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>(ERP.Core.Properties.Resources.Entities_Customer_Properties_TransportType_Label, x => x.Entity.PurchaseQuote.TransportType.Description, 7),

                new DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>(ERP.Core.Properties.Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupDescription, 11),
                new DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>(ERP.Core.Properties.Resources.Entities_Product_Properties_Description_Label, x => x.Entity.Description1, 12),
                new DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>(ERP.Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.Entity.Description2, 13),
                new DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>(ERP.Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.Entity.Description3, 14),

                new DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>(ERP.Core.Properties.Resources.Entities_ProductTransaction_Properties_MainQuantity_Label, x => x.QuantityString, 15),
                new DynaExportableField<PurchaseQuoteRow, PurchaseQuoteRowModel>(ERP.Core.Properties.Resources.Entities_Quote_Properties_ClosingCode_Label, x => x.ClosingCodeFullName, 18)

            };
            // Replaces whatever ExportableFields held, including anything the base call set, with
            // only these eleven columns.
            ExportableFields = DocumentDate;
        }
    }
}
