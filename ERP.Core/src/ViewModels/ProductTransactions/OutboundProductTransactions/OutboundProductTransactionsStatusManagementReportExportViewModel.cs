/*
 * Defines the export columns for the outbound product transaction status management report. Each
 * constructor hands a paginator or a query to the base and then calls
 * LoadUserDynaExportableFields. ModelBuilder wraps each ProductTransaction in a
 * ProductTransactionModel, and every column reads its value from that model or from its Entity.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.ProductTransactions.OutboundProductTransactions
{
    class OutboundProductTransactionsStatusManagementReportExportViewModel : DynaExportViewModel<Models.ProductTransactionModel, ProductTransaction>
    {
        public OutboundProductTransactionsStatusManagementReportExportViewModel(Paginator<ProductTransaction> paginator) : base(paginator)
        {
            // This call runs after the base constructor has received the paginator; the query
            // constructor below follows the same order.
            LoadUserDynaExportableFields();
        }

        public OutboundProductTransactionsStatusManagementReportExportViewModel(IQueryable<ProductTransaction> query) : base(query)
        {
            LoadUserDynaExportableFields();
        }

        public override Models.ProductTransactionModel ModelBuilder(ProductTransaction entity = null)
        {
            // Each exported entity is wrapped in a new model, so the columns can use model
            // properties such as HolderCodeAsync and TransportDateTime.
            return new Models.ProductTransactionModel(entity);
        }

        public override void LoadExportableFields()
        {
            // Each field pairs a resource label with a selector and a running index from 0 to 9.
            // The holder and date columns read model properties; the rest read the Entity,
            // including the navigation values StateIdComboBoxItem.Name and
            // PaymentMethod.Description.
            var tempFields = new System.Collections.ObjectModel.ObservableCollection<DynaExportableField<ProductTransaction, Models.ProductTransactionModel>>
            {
                new DynaExportableField<ProductTransaction, Models.ProductTransactionModel>(Properties.Resources.Entities_ProductStock_Properties_HolderCode_Label, x => x.HolderCodeAsync, 0),
                new DynaExportableField<ProductTransaction, Models.ProductTransactionModel>(Properties.Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderNameAsync, 1),
                new DynaExportableField<ProductTransaction, Models.ProductTransactionModel>(Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.Entity.DocumentNumber, 2),
                new DynaExportableField<ProductTransaction, Models.ProductTransactionModel>(Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.DocumentDate, 3),
                new DynaExportableField<ProductTransaction, Models.ProductTransactionModel>(Properties.Resources.Entities_ProductTransaction_Properties_TransportDate_Label, x => x.TransportDateTime, 4),
                new DynaExportableField<ProductTransaction, Models.ProductTransactionModel>(Properties.Resources.Entities_ProductTransaction_Properties_State_Label, x => x.Entity.StateIdComboBoxItem.Name, 5),
                new DynaExportableField<ProductTransaction, Models.ProductTransactionModel>(Properties.Resources.Entities_Default_Properties_InvoiceDate_Label, x => x.Entity.InvoiceDate, 6),
                new DynaExportableField<ProductTransaction, Models.ProductTransactionModel>(Properties.Resources.Entities_ProductTransaction_Properties_InvoiceNumber_Label, x => x.Entity.InvoiceNumber, 7),
                new DynaExportableField<ProductTransaction, Models.ProductTransactionModel>(Properties.Resources.Entities_ProductTransaction_Properties_VoucherNumber_Label, x => x.Entity.VoucherNumber, 8),
                new DynaExportableField<ProductTransaction, Models.ProductTransactionModel>(Properties.Resources.Entities_Customer_Properties_PaymentMethod_Label, x => x.Entity.PaymentMethod.Description, 9)
            };
            // The whole list is built first and then assigned in one step, so ExportableFields is
            // set once with all ten fields.
            ExportableFields = tempFields;
        }
    }
}
