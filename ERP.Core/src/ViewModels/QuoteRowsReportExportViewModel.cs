/*
 * Defines which quote row columns can be exported. Both constructors pass their source, either a
 * query or a paginator, to the export base and then call LoadUserDynaExportableFields.
 * LoadExportableFields lists each available column with a localized header, a selector over
 * QuoteRowModel and a position number. ModelBuilder wraps a QuoteRow entity in a QuoteRowModel,
 * the type that every selector reads.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <inheritdoc/>
    public class QuoteRowsReportExportViewModel : DynaExportViewModel<QuoteRowModel, QuoteRow>
    {
        /// <inheritdoc/>
        public QuoteRowsReportExportViewModel(IQueryable<QuoteRow> query) : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <inheritdoc/>
        public QuoteRowsReportExportViewModel(Paginator<QuoteRow> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Replaces ExportableFields with a new collection on each call, so earlier entries are not
        /// kept.
        /// </summary>
        public override void LoadExportableFields()
        {
            // There are nineteen fields, numbered 0 to 18 in the order they are listed. Some
            // selectors read the row model itself, the sales agent and commercial columns reach
            // into the row's QuoteModel, and the three descriptions come straight from the
            // underlying entity.
            ExportableFields = new ObservableCollection<DynaExportableField<QuoteRow, QuoteRowModel>>
            {
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Pallet_Properties_State_Label , x => x.Status, 0),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Order_Properties_DocumentNumber_Label , x => x.DocumentNumber, 1),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label , x => x.DocumentDate, 2),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Order_Properties_CustomerReference_Label , x => x.QuoteCustomerReferenceString, 3),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Bom_Properties_CustomerFullName_Label, x => x.CustomerFullName, 4),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Customer_Properties_SalesAgent_Label, x => x.QuoteModel.SalesAgentFullName, 5),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Customer_Properties_SalesAgent2_Label, x => x.QuoteModel.SalesAgent2FullName, 6),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Customer_Properties_Commercial_Label, x => x.QuoteModel.CommercialFullName, 7),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Customer_Properties_Commercial2_Label, x => x.QuoteModel.Commercial2FullName, 8),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Customer_Properties_Commercial3_Label, x => x.QuoteModel.Commercial3FullName, 9),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Product_Properties_Code_Label , x => x.ProductCode, 10),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Default_Properties_Description_Label , x => x.Entity.Description1, 11),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Product_Properties_Description2_Label , x => x.Entity.Description2, 12),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Product_Properties_Description3_Label , x => x.Entity.Description3, 13),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Quote_Properties_ClosingCode_Label , x => x.ClosingCodeFullName, 14),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.ComboBoxes_TransactionTypeReferences_Items_SalesOrder , x => x.SalesOrderRowFullName, 15),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_Default_Properties_Quantity_Label , x => x.Quantity, 16),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_ValuePerUnit_Label , x => x.FormattedValuePerUnit, 17),
                new DynaExportableField<QuoteRow, QuoteRowModel>(Properties.Resources.Entities_ProductTransactionRow_Properties_Amount_Label , x => x.Amount, 18),
            };
        }

        /// <summary>
        /// The default null argument is passed through unchanged, so a call without an entity
        /// yields a QuoteRowModel built from null.
        /// </summary>
        public override QuoteRowModel ModelBuilder(QuoteRow entity = null)
        {
            return new QuoteRowModel(entity);
        }
    }
}
