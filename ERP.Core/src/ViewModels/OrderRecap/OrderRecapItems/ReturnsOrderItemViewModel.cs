/*
 * Lists the inbound return transactions tied to one production order row and opens a chosen
 * transaction for editing or viewing. The row list is not cached: every read of
 * ProductTransactionRowModels, including through IsActive and RowsNumber, opens a new database
 * context and runs the queries again. OpenItemEdit checks whether the transaction can be opened
 * and what the user's menu rights allow. It then opens an edit or view window and passes a
 * callback that raises change notification for ProductTransactionRowModels, so bound views read it
 * afresh.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Core.Properties;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    public class ReturnsOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        /// <summary>
        /// Product group ids that limit the rows shown; an empty list means no limit by group.
        /// </summary>
        private List<int> _userProductGroups;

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
        public override bool IsActive
        {
            get
            {
                // Active only when at least one return transaction matches; each read runs the
                // full query.
                return ProductTransactionRowModels.Any();
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Keys are transaction headers loaded with Customer and Deposit; values are their rows
        /// wrapped as models. A row is kept when neither it nor its header is deleted, it belongs
        /// to Model's entity, its transaction type has the inbound treatment id from settings and
        /// is a return, and its product is in the user's groups when any are given.
        /// </summary>
        public Dictionary<ProductTransaction, List<ProductTransactionRowModel>> ProductTransactionRowModels
        {
            get
            {
                if (Model != null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        int inbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");

                        // Rows are materialized before being wrapped in models. Each group then
                        // runs its own header query; rows of deleted headers are left out.
                        return dbContext.ProductTransactionRows.Where(x => !x.IsDeleted).Where(x => !x.ProductTransaction.IsDeleted).Where(x => x.ProductionOrderRowId == Model.Entity.Id).Where(x => x.ProductTransaction.TransactionType.TreatmentId == inbound).Where(x => x.ProductTransaction.TransactionType.IsReturn).Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                            .Include(x => x.MainMeasureUnit).Include(x => x.AlternativeMeasureUnit).Include(x => x.InvoiceMeasureUnit).Include(x => x.Product.ProductGroup).AsNoTracking().ToList().Select(x => new ProductTransactionRowModel(x))
                            .GroupBy(x => x.Entity.ProductTransactionId).ToDictionary(x => dbContext.ProductTransactions.Where(y => !y.IsDeleted && y.Id == x.Key).Include("Customer").Include("Deposit").FirstOrDefault(), x => x.ToList());
                    }
                }
                else
                {
                    // Without a model an empty dictionary is returned, so IsActive is false and
                    // RowsNumber is zero.
                    return new Dictionary<ProductTransaction, List<ProductTransactionRowModel>>();
                }
            }
        }
        public int RowsNumber
        {
            get
            {
                // Counts transaction headers, not rows: two rows in one transaction give 1.
                return ProductTransactionRowModels.Count();
            }
        }

        public ReturnsOrderItemViewModel(ProductionOrderRowModel model, List<int> userProductGroups) : base(model)
        {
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

        public override void OpenItemEdit(int? id)
        {
            // The id must have a value here; CanOpen reports through isView whether only viewing
            // is allowed and fills messages with its reasons.
            bool canOpen = DynaInboundProductTransactionModel.CanOpen((int)id, out bool isView, out List<string> messages);

            if (!canOpen)
            {
                // Only the first message is shown when opening is refused.
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, messages.First(), NotificationType.Error);

                return;
            }

            // A null result is treated as no restriction, so both the edit and the view branch
            // stay open.
            SensibleUserMenuItem sensibleUserMenuItem = SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string>() { "ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView.InboundProductTransactionsViewList" });

            if (sensibleUserMenuItem == null || sensibleUserMenuItem.CanEdit)
            {
                // Editing needs the edit right and a transaction that CanOpen did not limit to
                // viewing; otherwise control falls through to the view branch.
                if (!isView)
                {
                    WindowsManager.OpenWindow(new EditWindow(new DynaInboundProductTransactionEdit(null, (int)id))
                    {
                        WindowState = System.Windows.WindowState.Maximized,
                        SizeToContent = System.Windows.SizeToContent.Manual
                    }, Resources.InboundProductTransactions_InboundProductTransactionEdit_Title_Label, () => { NotifyPropertyChanged(nameof(ProductTransactionRowModels)); });
                    return;
                }
            }

            if (sensibleUserMenuItem == null || sensibleUserMenuItem.CanView)
            {
                // When CanOpen forced viewing, every reason is shown before the read-only window
                // opens; a user who lacks only the edit right gets no message.
                if (isView)
                {
                    foreach (var message in messages)
                    {
                        NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, message, NotificationType.Error);
                    }
                }

                WindowsManager.OpenWindow(new ViewWindow(new DynaInboundProductTransactionEdit(null, (int)id))
                {
                    WindowState = System.Windows.WindowState.Maximized,
                    SizeToContent = System.Windows.SizeToContent.Manual
                }, Resources.InboundProductTransactions_InboundProductTransactionView_Title_Label, () => { NotifyPropertyChanged(nameof(ProductTransactionRowModels)); });
                return;
            }

            // Reached when the view right is missing and the edit branch opened no window.
            NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, Resources.ApplicationFunctionalities_Action_CannotExecute_Text, NotificationType.Error);
            return;
        }
    }
}
