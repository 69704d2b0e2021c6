/*
 * Backs one sales order row in the order recap, exposing the outbound product transactions
 * delivered against it and opening them for editing, viewing or attachments.
 * ProductTransactionRowModels queries the database on every read, and IsActive and
 * TransactionsNumber both read it, so each of those reads runs the query again. OpenItemEdit
 * chooses edit, view or a warning from the transaction's own check and the user's menu permission,
 * and both windows raise a change for the transaction property when closed so bindings reload. An
 * empty product group list means no group filtering.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Xml.Serialization;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;

using System.Data.Entity;
using ERP.Domain.Helpers;
using ERP.Core.Helpers;
using ERP.Domain.Components.NotificationAlert;
using Outbound = ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Domain.Components;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions;
using Notification.Wpf;
using ERP.Domain;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    public class SalesOrderItemViewModel : BaseOrderRecapItemViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        #region Attributes
        private DelegateCommand _openAttachmentsCommand;

        private List<int> _userProductGroups;
        #endregion

        #region Properties
        public override bool IsVisible { get => true; set { } }

        /// <summary>
        /// Active only when at least one outbound transaction matches this row.
        /// </summary>
        public override bool IsActive { get => ProductTransactionRowModels.Any(); set { } }

        public DelegateCommand OpenAttachmentsCommand { get { if (_openAttachmentsCommand == null) _openAttachmentsCommand = new DelegateCommand(param => OpenAttachments(param), param => CanOpenAttachments(param)); return _openAttachmentsCommand; } }

        /// <summary>
        /// Groups the row's outbound transaction rows by transaction, keyed by the transaction
        /// entity with customer, destination and deposit loaded.
        /// </summary>
        public Dictionary<ProductTransaction, List<ProductTransactionRowModel>> ProductTransactionRowModels
        {
            get
            {
                if (Model == null) return new Dictionary<ProductTransaction, List<ProductTransactionRowModel>>();

                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Treatment id that marks a transaction type as outbound, read from
                    // application settings.
                    var outbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");

                    // Rows are filtered, sorted by document date then number and loaded untracked
                    // before grouping, so each group keeps that order; each group key is then
                    // resolved with its own query.
                    return dbContext.ProductTransactionRows
                        .Where(x => !x.IsDeleted
                                    && x.Delivery.SalesOrderRowId == Model.Entity.Id
                                    && !x.ProductTransaction.IsDeleted
                                    // If not F1, remove division fixed transactions
                                    && (App.IsF1 || x.ProductTransaction.TransactionTypeId != DivisionHelper.DivisionTransactionTypeId)
                        )
                        .Where(x => x.ProductTransaction.TransactionType.TreatmentId == outbound)
                        .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                        .Include(x => x.Product.ProductGroup)
                        .Include(x => x.MainMeasureUnit)
                        .Include(x => x.AlternativeMeasureUnit)
                        .OrderBy(x => x.ProductTransaction.DocumentDate)
                        .ThenBy(x => x.ProductTransaction.DocumentNumber)
                        .AsNoTracking()
                        .ToList()
                        .Select(x => new ProductTransactionRowModel(x))
                        .GroupBy(x => x.Entity.ProductTransactionId)
                        .ToDictionary(x => dbContext.ProductTransactions.Where(y => !y.IsDeleted && y.Id == x.Key).Include(x => x.Customer).Include(x => x.Destination).Include(x => x.Deposit).FirstOrDefault(), x => x.ToList());
                }
            }
        }

        /// <summary>
        /// Counts transactions, not rows: two rows in transaction A and one in B give 2.
        /// </summary>
        public int TransactionsNumber => ProductTransactionRowModels.Count();
        #endregion

        #region Constructor
        public SalesOrderItemViewModel(SalesOrderRowModel model, List<int> userProductGroups) : base(model)
        {
            _userProductGroups = userProductGroups;
        }
        #endregion

        #region Inherited Methods
        public override bool CanOpen(SalesOrderRowModel salesOrderRow)
        {
            return base.CanOpen(salesOrderRow);
        }

        public override void OpenCommand(SalesOrderRowModel salesOrderRow)
        {
            base.OpenCommand(salesOrderRow);
        }

        public override void OpenItemEdit(int? id)
        {
            // id must have a value, since .Value throws InvalidOperationException on null; the
            // check also reports whether the transaction is read-only and why.
            var isValid = DynaOutboundProductTransactionModel.CanOpen(id.Value, out var isReadOnly, out var messages);

            // A failed check warns with the first message and opens nothing; otherwise the
            // permission and read-only checks below decide what opens.
            if (!isValid)
            {
                NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, messages.First(), NotificationType.Warning);
                return;
            }

            // A null result means no permission entry applies to the outbound list, and the
            // branches below treat that as full access.
            var userPermissionAddedAtMenu = SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string>()
            {
                "ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions.OutboundProductTransactionsViewList"
            });

            // Editing needs edit rights and a writable transaction; a read-only transaction falls
            // through to the view branch.
            if (userPermissionAddedAtMenu == null || userPermissionAddedAtMenu.CanEdit)
            {
                if (!isReadOnly)
                {
                    WindowsManager.OpenWindow(
                        new EditWindow(new DynaOutboundProductTransactionEdit(null, id.Value)),
                        Properties.Resources.OutboundProductTransactions_OutboundProductTransactionEdit_Title_Label,
                        () => NotifyPropertyChanged(nameof(ProductTransactionRowModels))
                    );
                    return;
                }
            }

            // With view but not edit rights on a writable transaction, the view window opens and
            // no messages are shown.
            if (userPermissionAddedAtMenu == null || userPermissionAddedAtMenu.CanView)
            {
                if (isReadOnly)
                {
                    // For a read-only transaction every message from the check is shown before the
                    // view opens.
                    foreach (var msg in messages)
                        NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, msg, NotificationType.Warning);
                }
                
                WindowsManager.OpenWindow(
                        new ViewWindow(new DynaOutboundProductTransactionEdit(null, id.Value)),
                        Properties.Resources.OutboundProductTransactions_OutboundProductTransactionView_Title_Label,
                        () => NotifyPropertyChanged(nameof(ProductTransactionRowModels))
                );
                return;
            }
            
            // Reached when a permission entry exists that denies viewing and the edit branch did
            // not open a window.
            NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.ApplicationFunctionalities_Action_CannotExecute_Text, NotificationType.Warning);
        }
        #endregion

        #region Methods
        public virtual bool CanOpenAttachments(object param)
        {
            if (param == null) return false;

            // Builds and disposes a model only to ask whether attachments are supported; any
            // parameter other than a ProductTransaction disables the command.
            if (param is ProductTransaction) using (var model = new DynaOutboundProductTransactionModel((param as ProductTransaction))) return model.AreAttachmentsSupported;
            else return false;
        }

        public virtual void OpenAttachments(object param)
        {
            if (param == null) return;

            if (param is ProductTransaction)
            {
                var productTransactionId = (param as ProductTransaction).Id;

                // Reloads the transaction by id through this item's DbContext with its rows
                // included; the model is disposed when the using block ends, after the dialog call
                // returns.
                using (var model = new DynaOutboundProductTransactionModel(productTransactionId, DbContext, new List<string> { "ProductTransactionRows" }))
                {
                    // Attachment types and attachments come from the same context that loaded the
                    // model.
                    var viewModel = new AttachmentsViewModel<ProductTransaction, DynaOutboundProductTransactionModel>(DbContext.AttachmentTypes, DbContext.Attachments, model, true, null);
                    var attachmentsWindow = new AttachmentsWindow(viewModel);

                    WindowsManager.OpenWindowDialog(attachmentsWindow, Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
                }
            }
        }
        #endregion
    }
}
