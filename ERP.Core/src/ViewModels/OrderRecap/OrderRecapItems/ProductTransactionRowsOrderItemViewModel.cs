/*
 * Lists the product transaction rows linked to one production order row, grouped under their
 * parent transaction, and opens a chosen transaction in an edit or view window. The constructor's
 * direction and subcontractor flags decide which transaction-type treatment the query matches, and
 * the user's product groups narrow the rows further. Each read of ProductTransactionRowModels runs
 * a fresh database query, and IsActive and RowsNumber read it too. Closing an opened window raises
 * a change notification for that property so bound views query again. OpenItemEdit checks the
 * transaction's own rules first, then the user's menu permission, and prefers edit over view.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using System.Collections.Generic;
using System.Linq;
using Notification.Wpf;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.Properties;
using System.Windows.Controls;
using System.Data.Entity;
using System.Windows;
using ERP.Domain;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    public class ProductTransactionRowsOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        /// <summary>
        /// Product group ids the user may see, set only by the constructor. An empty list turns the
        /// product group filter off.
        /// </summary>
        private List<int> _userProductGroups;

        /// <summary>
        /// Always reports visible, and the setter discards any value given.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        /// <summary>
        /// True when at least one transaction group is found, so each read costs a full run of the
        /// query below.
        /// </summary>
        public override bool IsActive
        {
            get
            {
                return ProductTransactionRowModels.Any();
            }
            set
            {

            }
        }

        /// <summary>
        /// Built anew on every get with its own database context. Only rows that meet every filter
        /// below are kept, and the result is keyed by their parent transaction.
        /// </summary>
        public Dictionary<ProductTransaction, List<ProductTransactionRowModel>> ProductTransactionRowModels
        {
            get
            {
                // With no model the query is skipped and the empty dictionary at the end is
                // returned.
                if (Model != null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Treatment ids come from application settings, and isInbound picks which
                        // one the row's transaction type must match.
                        int inbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
                        int outbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");

                        // Rows are loaded untracked with their measure units and product group,
                        // wrapped in models and grouped in memory by transaction id. For example,
                        // rows with transaction ids 5, 5 and 8 give two keys holding two and one
                        // rows. Each key is then fetched by its own query with Supplier and
                        // Deposit included, so there is one extra query per group.
                        return dbContext.ProductTransactionRows
                        .Where(x => !x.IsDeleted)
                        .Where(x => !x.ProductTransaction.IsDeleted)
                        .Where(x => x.ProductionOrderRowId == Model.Entity.Id)
                        .Where(x => isInbound ? x.ProductTransaction.TransactionType.TreatmentId == inbound : x.ProductTransaction.TransactionType.TreatmentId == outbound)
                        .Where(x => isSubcontractorWork ? x.ProductTransaction.TransactionType.SubcontractorTreatmentId != null : x.ProductTransaction.TransactionType.SubcontractorTreatmentId == null)
                        .Where(x => x.ProductTransaction.SupplierId != null)
                        .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                        .Include(x => x.MainMeasureUnit)
                        .Include(x => x.AlternativeMeasureUnit)
                        .Include(x => x.InvoiceMeasureUnit)
                        .Include(x => x.Product.ProductGroup)
                        .AsNoTracking()
                        .ToList()
                        .Select(x => new ProductTransactionRowModel(x))
                        .GroupBy(x => x.Entity.ProductTransactionId)
                        .ToDictionary(
                            x => dbContext.ProductTransactions
                                .Where(y => !y.IsDeleted && y.Id == x.Key)
                                .Include(y => y.Supplier)
                                .Include(y => y.Deposit)
                                .FirstOrDefault(),
                            x => x.ToList());



                    }
                }

                return new Dictionary<ProductTransaction, List<ProductTransactionRowModel>>();
            }
        }

        /// <summary>
        /// Counts transaction groups, not rows. For example, three rows spread over two
        /// transactions give 2.
        /// </summary>
        public int RowsNumber
        {
            get
            {
                return ProductTransactionRowModels.Count;
            }
        }

        /// <summary>
        /// Changing this alters what the next read of ProductTransactionRowModels returns, but the
        /// setter raises no change notification.
        /// </summary>
        public bool isSubcontractorWork { get; set; }

        public bool isInbound { get; set; }

        /// <summary>
        /// True for subcontractor work in the inbound direction.
        /// </summary>
        public bool IsSubcontractorLoad
        {
            get { return isSubcontractorWork && isInbound; }
        }

        /// <summary>
        /// True for subcontractor work in the outbound direction.
        /// </summary>
        public bool IsSubcontractorUnLoad
        {
            get { return isSubcontractorWork && !isInbound; }
        }

        public ProductTransactionRowsOrderItemViewModel(ProductionOrderRowModel model, List<int> userProductGroups, bool isSubcontractorWork, bool isInbound) : base(model)
        {
            this.isSubcontractorWork = isSubcontractorWork;
            this.isInbound = isInbound;
            _userProductGroups = userProductGroups;
        }


        public override bool CanOpen(ProductionOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }

        public override void OpenCommand(ProductionOrderRowModel productionOrderRow)
        {
            base.OpenCommand(productionOrderRow);
        }

        /// <summary>
        /// Reads id.Value in both branches, so a null id throws InvalidOperationException. The
        /// inbound and outbound branches run the same steps in the same order.
        /// </summary>
        public override void OpenItemEdit(int? id)
        {
            if (isInbound)
            {
                // CanOpen reports whether the transaction may be opened at all and, through
                // readOnly, whether it may only be viewed. When it is refused, only the first
                // message is shown.
                bool canOpen = DynaInboundProductTransactionModel.CanOpen(id.Value, out bool readOnly, out List<string> transactionErrorMessages);

                if (!canOpen)
                {
                    NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, transactionErrorMessages.First(), NotificationType.Error);
                    return;
                }

                // Permissions come from the menu item of the inbound transactions list view. A
                // null item grants both edit and view.
                SensibleUserMenuItem userMenuItem = SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string> { "ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView.InboundProductTransactionsViewList" });

                // Edit opens only when permission allows it and the transaction is not read-only.
                // Otherwise control falls through to the view check.
                if (userMenuItem is null || userMenuItem.CanEdit)
                {
                    if (!readOnly)
                    {
                        WindowsManager.OpenWindow(
                                    new EditWindow(
                                        new DynaInboundProductTransactionEdit(null, id.Value,  null)),
                                        Resources.InboundProductTransactions_InboundProductTransactionEdit_Title_Label, () =>
                                        {
                                            // Raised when the window closes so bindings query the
                                            // rows again and pick up saved changes.
                                            NotifyPropertyChanged("ProductTransactionRowModels");
                                        }
                                );
                        return;
                    }
                }

                if (userMenuItem is null || userMenuItem.CanView)
                {
                    // For a read-only transaction, every reason is shown before the view window
                    // opens, so the user learns why editing was not offered.
                    if (readOnly)
                    {
                        foreach (string errorMessage in transactionErrorMessages)
                        {
                            NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, errorMessage, NotificationType.Error);
                        }
                    }

                    WindowsManager.OpenWindow(
                                new ViewWindow(
                                    new DynaInboundProductTransactionEdit(null, id.Value, null)),
                                    Resources.InboundProductTransactions_InboundProductTransactionView_Title_Label, () =>
                                    {
                                        NotifyPropertyChanged("ProductTransactionRowModels");
                                    }
                            );
                    return;
                }

                // Reached when the user lacks view permission, and also lacks edit permission or
                // the transaction is read-only.
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, Resources.ApplicationFunctionalities_Action_CannotExecute_Text, NotificationType.Error);
                return;
            }

            {
                // The outbound branch mirrors the inbound one, using the outbound model, list view
                // key, edit control and window titles.
                bool canOpen = DynaOutboundProductTransactionModel.CanOpen(id.Value, out bool readOnly, out List<string> transactionErrorMessages);

                if (!canOpen)
                {
                    NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, transactionErrorMessages.First(), NotificationType.Error);
                    return;
                }

                // Outbound permissions are read from the outbound list view's menu item. A null
                // item again grants everything.
                SensibleUserMenuItem userMenuItem = SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string> { "ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions.OutboundProductTransactionsViewList" });

                if (userMenuItem is null || userMenuItem.CanEdit)
                {
                    if (!readOnly)
                    {
                        WindowsManager.OpenWindow(
                                    new EditWindow(
                                        new DynaOutboundProductTransactionEdit(null, id.Value, null)),
                                        Resources.OutboundProductTransactions_OutboundProductTransactionEdit_Title_Label, () =>
                                        {
                                            // Closing the outbound edit window refreshes the row
                                            // list in the same way as the inbound one.
                                            NotifyPropertyChanged("ProductTransactionRowModels");
                                        }
                                );

                        return;
                    }
                }

                if (userMenuItem is null || userMenuItem.CanView)
                {
                    // All read-only reasons are sent before the outbound view opens.
                    if (readOnly)
                    {
                        foreach (string errorMessage in transactionErrorMessages)
                        {
                            NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, errorMessage, NotificationType.Error);
                        }
                    }

                    WindowsManager.OpenWindow(
                                new ViewWindow(
                                    new DynaOutboundProductTransactionEdit(null, id.Value, null)),
                                    Resources.OutboundProductTransactions_OutboundProductTransactionView_Title_Label, () =>
                                    {
                                        NotifyPropertyChanged("ProductTransactionRowModels");
                                    }
                            );
                    return;
                }

                // Shown when neither an outbound edit nor an outbound view is allowed.
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, Resources.ApplicationFunctionalities_Action_CannotExecute_Text, NotificationType.Error);
            }
        }
    }
}
