/*
 * Handles row-level actions for the order-rows list view model. One action switches a production
 * order row's sync flag and writes sync log entries. Others open or close production and sales
 * rows, open related windows for multi-BOMs, notes, BOMs, contracts and importers, choose an
 * order's edit or view window by its type, and check menu permissions before adding or editing.
 * The sync, close and permission methods each open their own short-lived ErpDatabaseContainer on
 * the selected connection string, while OpenLinkedMultiBoms and OpenOrderNotesSummary read through
 * the view model's shared DbContext. Several Can... methods check the null or zero id that their
 * matching action later reads with .Value.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.TextFormatting;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Properties;
using ERP.Core.Helpers;
using ERP.Database.Views;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using DynaConnect.WebOrd;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.DynaConnect;
using ERP.Core.UserControls.DynaConnect.DOLE;
using ERP.Core.UserControls.Orders;
using ERP.Core.UserControls.RollCutOrders;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.OrderRowsView;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Contracts;
using ERP.Core.UserControls.DynaConnect.DOLE;
using ERP.Core.UserControls.Orders;
using System.Web;
using DynaConnect.WebOrd;
using ERP.Core.UserControls.DynaConnect;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.Views;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.ViewModels.OrderRowsViews
{
    public partial class OrderRowsViewListViewModel : BaseViewListViewModel<OrderRowItem>
    {
        #region Dyna PRo

        /// <summary>
        /// productionOrderRowShouldSync is the row's current flag as the caller shows it. For
        /// example, true shows the "turn off" question, and Yes stores false with a single Delete
        /// log entry. False shows the "turn on" question, and Yes stores true with a Delete entry
        /// followed by a NewEntity entry. If the row is not found, or the user answers No, nothing
        /// is written and callback is not called.
        /// </summary>
        public static async Task ManageShouldSync(int? productionOrderRowId, bool productionOrderRowShouldSync, ERP.Domain.Windows.BaseWindow currentWindow, Action callback)
        {
            // This is a static method, so it opens its own context instead of using the view
            // model's DbContext, and disposes it when the method ends.
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // A null id matches no row, so the method then ends silently at the null check
                // below.
                var productionOrderRow = dbContext.ProductionOrderRows
                                                  .Where(x => x.Id == productionOrderRowId)
                                                  .FirstOrDefault();

                if (productionOrderRow != null)
                {
                    if (productionOrderRowShouldSync)
                    {
                        var metroDialogSettings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                            NegativeButtonText = Resources.Default_Actions_No_Button_Text
                        };

                        // currentWindow hosts the dialog, and the method waits for the user's
                        // answer before changing anything.
                        var confirmResult = await DialogManager.ShowMessageAsync(currentWindow, Resources.Default_Messages_Warning_Label,
                                                                                 Resources.Entities_ProductionOrderRow_Properties_ShouldSyncFalse_Label,
                                                                                 MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                        if (confirmResult == MessageDialogResult.Affirmative)
                        {
                            // The new value comes from negating the flag passed in, not the value
                            // just loaded from the database.
                            productionOrderRow.ShouldSync = !productionOrderRowShouldSync;

                            // Only this turn-off path passes the extra true argument to
                            // SyncDataLog.Write.
                            SyncDataLog.Write(dbContext, DrDataTransferClass.Delete,
                                              productionOrderRow.Id,
                                              productionOrderRow.ProductionOrderId,
                                              true);

                            // The flag change is saved before callback runs. If SaveChanges
                            // throws, callback is never reached.
                            dbContext.SaveChanges();

                            callback?.Invoke();
                        }
                    }
                    else
                    {
                        var metroDialogSettings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                            NegativeButtonText = Resources.Default_Actions_No_Button_Text
                        };

                        var confirmResult = await DialogManager.ShowMessageAsync(currentWindow, Resources.Default_Messages_Warning_Label,
                                                                                 Resources.Entities_ProductionOrderRow_Properties_ShouldSyncTrue_Label,
                                                                                 MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                        if (confirmResult == MessageDialogResult.Affirmative)
                        {
                            // As in the other branch, the caller's value is negated, here turning
                            // false into true.
                            productionOrderRow.ShouldSync = !productionOrderRowShouldSync;

                            // On turn-on the Delete entry is written first and the NewEntity entry
                            // second, for the same row and production order ids.
                            SyncDataLog.Write(dbContext, DrDataTransferClass.Delete,
                                              productionOrderRow.Id,
                                              productionOrderRow.ProductionOrderId);
                            
                            SyncDataLog.Write(dbContext, DrDataTransferClass.NewEntity,
                                                          productionOrderRow.Id,
                                                          productionOrderRow.ProductionOrderId);
                            
                            dbContext.SaveChanges();

                            // The callback runs only after a confirmed and saved change, which
                            // lets the caller refresh its view.
                            callback?.Invoke();
                        }
                    }
                }
            }
        }

        #endregion

        #region BOMs

        /// <summary>
        /// Returns without doing anything when there is no item, when the order is not a multi-BOM
        /// order, or when the order has no MultiBomId.
        /// </summary>
        public async void OpenLinkedMultiBoms(OrderRowItem orderRowItem)
        {
            if (orderRowItem == null)
            {
                return;
            }

            if (orderRowItem.IsMultiBomOrder == false)
            {
                return;
            }

            // The query goes through the view model's shared DbContext. A missing order gives a
            // null MultiBomId, which the next check catches.
            var multiBomId = DbContext.Orders
                                      .Where(x => x.Id == orderRowItem.OrderId)
                                      .Select(x => x.MultiBomId)
                                      .FirstOrDefault();

            // IsNullOrZero treats both null and 0 as "no multi-BOM", so .Value below is only read
            // for a real id.
            if (multiBomId.IsNullOrZero())
            {
                return;
            }

            // The multi-BOM editor opens maximized with manual sizing, passing null as the first
            // constructor argument.
            WindowsManager.OpenWindow(new EditWindow(new ERP.Core.UserControls.MultiBoms.MultiBomEdit(null, multiBomId.Value), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            }, "MultiBoms.MultiBomEdit.Title.Label");
        }

        /// <summary>
        /// Returns true only when the item has a production row id other than null or 0 and its
        /// closed flag is loaded. For example, id 0 gives false, and id 5 with a null flag also
        /// gives false. This guards the .Value reads in ManageProductionIsClosed.
        /// </summary>
        private bool CanManageProductionIsClosed(OrderRowItem orderRowItem)
        {
            if (orderRowItem == null)
            {
                return false;
            }

            if (!orderRowItem.ProductionOrderRowId.IsNullOrZero())
            {
                return orderRowItem.ProductionOrderRowIsClosed != null;
            }

            return false;
        }

        /// <summary>
        /// Mirrors CanManageProductionIsClosed for the sales row: it needs a non-zero
        /// SalesOrderRowId and a non-null SalesOrderRowIsClosed.
        /// </summary>
        private bool CanManageSalesIsClosed(OrderRowItem orderRowItem)
        {
            if (orderRowItem == null)
            {
                return false;
            }

            if (!orderRowItem.SalesOrderRowId.IsNullOrZero())
            {
                return orderRowItem.SalesOrderRowIsClosed != null;
            }

            return false;
        }

        /// <summary>
        /// The question depends on the current state: a closed row asks to reopen, an open row asks
        /// to close. On Yes the item's flag is flipped and announced to the UI first, and then the
        /// entity is updated and saved. On No neither the item nor the database changes.
        /// </summary>
        private async void ManageProductionIsClosed(OrderRowItem orderRowItem)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // FirstAsync throws if no production order row has this id, so the method relies
                // on the id checked by CanManageProductionIsClosed.
                var productionOrderRow = await dbContext.ProductionOrderRows
                                                        .Where(x => x.Id == orderRowItem.ProductionOrderRowId)
                                                        .FirstAsync();

                var metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };

                // .Value assumes the flag is not null, which CanManageProductionIsClosed ensures.
                string text = orderRowItem.ProductionOrderRowIsClosed.Value
                                  ? App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OpenMessage.Label")
                                  : App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.CloseMessage.Label");

                var confirmResult = await DialogManager.ShowMessageAsync(CurrentWindow,
                                                                         App.Resources.GetByKey("Default.Messages.Warning.Label"),
                                                                         text,
                                                                         MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                if (confirmResult == MessageDialogResult.Affirmative)
                {
                    // Flips the displayed value. For example, true becomes false, and then the
                    // close state is written from this new value.
                    orderRowItem.ProductionOrderRowIsClosed = !orderRowItem.ProductionOrderRowIsClosed.Value;

                    // Raises the change notification by hand so bound controls pick up the new
                    // value.
                    orderRowItem.NotifyPropertyChanged(nameof(OrderRowItem.ProductionOrderRowIsClosed));

                    // Models
                    ProductionOrderRowModel.SetProductionOrderRowIsClosed(
                        dbContext, productionOrderRow, orderRowItem.ProductionOrderRowIsClosed.Value);

                    // The context is disposed only after this save finishes, because the awaited
                    // save stays inside the using block.
                    await dbContext.SaveChangesAsync();
                }
            }
        }

        /// <summary>
        /// Follows the same flow as ManageProductionIsClosed for the sales row. The only difference
        /// is that it assigns IsClosed on the entity directly instead of going through a model
        /// helper.
        /// </summary>
        private async void ManageSalesIsClosed(OrderRowItem orderRowItem)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // FirstAsync throws when the sales order row id matches nothing.
                var salesOrderRow = await dbContext.SalesOrderRows
                                                   .Where(x => x.Id == orderRowItem.SalesOrderRowId)
                                                   .FirstAsync();

                var metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };

                string text = orderRowItem.SalesOrderRowIsClosed.Value
                                  ? App.Resources.GetByKey("Entities.SalesOrderRow.Properties.OpenMessage.Label")
                                  : App.Resources.GetByKey("Entities.SalesOrderRow.Properties.CloseMessage.Label");

                var confirmResult = await DialogManager.ShowMessageAsync(CurrentWindow,
                                                                         App.Resources.GetByKey("Default.Messages.Warning.Label"),
                                                                         text,
                                                                         MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                if (confirmResult == MessageDialogResult.Affirmative)
                {
                    orderRowItem.SalesOrderRowIsClosed = !orderRowItem.SalesOrderRowIsClosed.Value;

                    orderRowItem.NotifyPropertyChanged(nameof(OrderRowItem.SalesOrderRowIsClosed));

                    // Copies the new displayed value onto the loaded entity so the save below
                    // stores it.
                    salesOrderRow.IsClosed = orderRowItem.SalesOrderRowIsClosed.Value;

                    await dbContext.SaveChangesAsync();
                }
            }
        }

        #endregion

        /// <summary>
        /// Requires an item whose OrderId is neither null nor 0.
        /// </summary>
        private bool CanOpenOrderNotesSummary(OrderRowItem orderRowItem)
        {
            return orderRowItem != null &&  !((int?)orderRowItem.OrderId).IsNullOrZero();
        }

        private void OpenOrderNotesSummary(OrderRowItem orderRowItem)
        {
            // OrderModel loads the order with its default includes through the shared DbContext.
            // It is disposed as soon as OpenWindow returns.
            using (var orderModel = new OrderModel(orderRowItem.OrderId.GetValueOrDefault(), DbContext, OrderModel.DefaultIncludes))
            {
                // Passes both row ids, either of which may be null, along with the order entity
                // and the shared context.
                WindowsManager.OpenWindow(new Child(new ERP.Core.UserControls.CasesOrders.OrderNotesSummary(order: orderModel.Entity, dbContext: DbContext, productionOrderRowId: orderRowItem.ProductionOrderRowId, salesOrderRowId: orderRowItem.SalesOrderRowId)),
                                          "Entities.Bom.Properties.NotesSummary.Label");
            }
        }

        /// <summary>
        /// A null or 0 id disables the BOM shipped recap.
        /// </summary>
        private bool CanOpenBomShippedRecap(int? id)
        {
            return !(id.IsNullOrZero());
        }

        private void OpenBomShippedRecap(int id)
        {
            // Hands the work to the static method on OrderWindowActionsViewModel.
            OrderRowsView.OrderWindowActionsViewModel.OpenBomShippedRecap(id);
        }

        #region Commands

        /// <summary>
        /// Allows viewing only when the item has a BomId other than null or 0. ViewBom reads that
        /// id with .Value.
        /// </summary>
        public bool CanViewBom(OrderRowItem orderRowItem)
        {
            return (orderRowItem != null && !orderRowItem.BomId.IsNullOrZero());
        }

        public void ViewBom(OrderRowItem orderRowItem)
        {
            // Opens the BOM through the static opener on BomsViewListViewModel.
            BomsViewListViewModel.OpenEditWindow(orderRowItem.BomId.Value);
        }

        #endregion

        private bool CanOpenDynaOrdOrders()
        {
            // Offered only to employee users, and only when one of the two Webord modes or the
            // IsZaldaren customisation is active.
            if ((WebordManager.IsDynaOrdEnabled || WebordManager.IsDyna_AI_OrdEnabled || CustomizedCode.IsZaldaren()) && SessionHandler.GetUserType() is Employee)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Needs both the WebApp.IsEnabled setting to be true and an Employee user. Either one
        /// missing returns false.
        /// </summary>
        private bool CanOpenDynapackIOExpectantOrderRows()
        {
            if (AppSettings.GetValue<bool>("WebApp.IsEnabled") && SessionHandler.GetUserType() is Employee)
            {
                return true;
            }

            return false;
        }

        private void OpenDynaOrdOrders()
        {
            // With the IsZaldaren customisation the DOLE importer replaces the Webord importer,
            // and the method returns before the Webord window is built.
            if (CustomizedCode.IsZaldaren())
            {
                var window = new Child(new DOLEImporter())
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowState = WindowState.Maximized,
                };

                WindowsManager.OpenWindow(window, "DOLE Import");
                return;
            }

            // Without the customisation, the Webord importer opens maximized with manual sizing.
            var dynaOrdWindow = new Child(new ERP.Core.UserControls.Orders.OrdersDynaOrdImporter())
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized,
            };

            WindowsManager.OpenWindow(dynaOrdWindow, "Webord Import");
        }

        private void OpenDynapackIOExpectantOrderRows()
        {
            // This importer window also starts centred on screen, unlike the other importer
            // windows here.
            var window = new Child(new UserControls.Orders.DynapackIOExpectantOrderRowsImporter())
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized,
            };

            // Gives the importer's static closeLock method to WindowsManager as the willCloseEvent
            // handler, and leaves onClosed null.
            WindowsManager.OpenWindow(
                                  window, 
                                  "DynapackIO importer", 
                                  onClosed: null, 
                                  willCloseEvent: new CancelEventHandler(DynapackIOExpectantOrderRowsImporterViewModel.closeLock));
        }
        

        #region Methods
        
        /// <summary>
        /// Tests only that the sales row's contract code is not null or empty.
        /// </summary>
        public bool CanOpenContract(OrderRowItem item)
        {           
            return (item != null && !String.IsNullOrEmpty(item.SalesOrderRowContractCode));
        }

        public void OpenContract(OrderRowItem item)
        {            
            // Opens the contract editor maximized, using SalesContractId.Value as the contract id.
            var childWindow = new EditWindow(new ContractEdit(null, item.SalesContractId.Value), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(childWindow, "Contracts.ContractEdit.Title.Label");
        }

        public static SensibleUserMenuItem GetSensibleUserMenuItem(ErpDatabaseContainer dbContext)
        {
            // The permission entry is looked up by the type names of both the full and the lite
            // order-rows lists.
            return SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string>
            {
                "ERP.Core.UserControls.Orders.OrderRowsViewList",
                "ERP.Core.UserControls.LiteOrders.LiteOrderRowsViewList",
            });
        }

        /// <summary>
        /// Adding is allowed when no permission entry exists or when CanAdd is exactly true.
        /// Otherwise the user gets a warning notification and the result is false.
        /// </summary>
        public static bool CheckCanAdd()
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // The context opened here is handed to GetSensibleUserMenuItem and disposed when
                // the check ends.
                var sensibleUserMenuItem = GetSensibleUserMenuItem(dbContext);
                if (sensibleUserMenuItem == null || sensibleUserMenuItem.CanAdd == true)
                {
                    return true;
                }

                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, Resources.ApplicationFunctionalities_Action_CannotExecute_Text);

                return false;
            }
        }

        /// <summary>
        /// Ottengo la finestra a seconda del tipo di ordine e del tipo di Edit (Edit or View)
        /// ATTENZIONE: Open questo tipo di finestre solamente usando il metodo <see cref="OpenEditWindow"/>,
        /// ovvero inserendo prima la verifica di <see cref="CanEdit"/>
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="orderTypeId"></param>
        /// <returns></returns>
        public static DynaWindow GetEditWindow(int orderId, int orderTypeId)
        {

            DynaWindow window;
            // Folding-carton orders use CasesOrderEdit, roll-cut orders use RollCutOrderEdit, and
            // sheets orders use DynaSheetsOrderEdit. Any other type id, including 0, falls back to
            // CasesOrderEdit. Every branch passes false as the third constructor argument.
            if (orderTypeId == OrderModel.FoldingCartonBoxesOrderId)
            {
                window = new EditWindow(new ERP.Core.UserControls.CasesOrders.CasesOrderEdit(null, orderId, false), false);
            }
            else if (orderTypeId == OrderModel.RollCutOrderId)
            {
                window = new EditWindow(new ERP.Core.UserControls.RollCutOrders.RollCutOrderEdit(null, orderId, false), false);
            }
            else if (orderTypeId == OrderModel.SheetsOrderId)
            {
                window = new EditWindow(new ERP.Core.UserControls.SheetsOrders.DynaSheetsOrderEdit(null, orderId, false), false);
            }
            else
            {
                window = new EditWindow(new ERP.Core.UserControls.CasesOrders.CasesOrderEdit(null, orderId, false), false);
            }

            // Every edit window is returned maximized with manual sizing. The caller must still
            // open it.
            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;

            return window;
        }

        /// <summary>
        /// Ottengo la finestra a seconda del tipo di ordine e del tipo di Edit (Edit or View)
        /// ATTENZIONE: Open questo tipo di finestre solamente usando il metodo <see cref="OpenViewWindow"/>,
        /// ovvero inserendo prima la verifica di <see cref="CanView"/>
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="orderTypeId"></param>
        /// <returns></returns>
        public static DynaWindow GetViewWindow(int orderId, int orderTypeId)
        {

            DynaWindow window;
            // Sheets orders get DynaSheetsOrderEdit with true, roll-cut orders get
            // RollCutOrderEdit with false, and every other type, folding carton included, gets
            // CasesOrderEdit with true.
            if (orderTypeId == OrderModel.SheetsOrderId)
            {
                window = new ViewWindow(new ERP.Core.UserControls.SheetsOrders.DynaSheetsOrderEdit(null, orderId, true), false);
            }
            else if (orderTypeId == OrderModel.RollCutOrderId)
            {
                window = new ViewWindow(new ERP.Core.UserControls.RollCutOrders.RollCutOrderEdit(null, orderId, false), false);
            }
            else
            {
                window = new ViewWindow(new ERP.Core.UserControls.CasesOrders.CasesOrderEdit(null, orderId, true), false);
            }

            // View windows get the same maximized, manual-size setup as edit windows.
            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;

            return window;
        }

        /// <summary>
        /// Aprire una finestra a seconda del tipo di ordine
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="onClosed"></param>
        public static async void OpenEditWindow(int orderId,
                                                Action onClosed = null,
                                                CancelEventHandler willCloseEvent = null)
        {
            // Checks permission first: editing goes ahead when there is no permission entry or
            // when CanEdit is exactly true. Otherwise a fixed warning notification is sent and no
            // window opens.
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var sensibleUserMenuItem = GetSensibleUserMenuItem(dbContext);
                if (sensibleUserMenuItem == null || sensibleUserMenuItem.CanEdit == true)
                {
                    // An id that matches no order gives type id 0, which GetEditWindow sends to
                    // the CasesOrderEdit fallback.
                    var orderTypeId = dbContext.Orders
                                                .Where(x => x.Id == orderId)
                                                .Select(x => x.TypeId)
                                                .FirstOrDefault();

                    // Only sheets orders check the lock, because && short-circuits for every other
                    // type. When LockedAlert returns false, the method returns without opening the
                    // window.
                    if (orderTypeId == OrderModel.SheetsOrderId && await LockHelpers.LockedAlert(orderId, "Order") == false)
                    {
                        return;
                    }

                    // onClosed and willCloseEvent are passed through unchanged to WindowsManager.
                    WindowsManager.OpenWindow(GetEditWindow(orderId, orderTypeId), "Orders.OrderEdit.Title.Label", onClosed, willCloseEvent);
                }
                else
                {
                    NotificationAlertManager.Send("ATTENZIONE", "Non hai il permesso per effettuare questa operazione");
                }
            }
        }

        #endregion
			
		#region IDisposable Support
		
		/// <summary>
		/// base.Dispose runs before this class's own clean-up. When disposing is true, the command
		/// fields are cleared the first time through.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			
			if (!disposedValue)
			{
				if (disposing)
				{
					// Setting the cached command fields to null drops this view model's references
					// to them.
					_openDeliveriesCommand = null;
					_viewStatusCommand = null;
					_viewConsumedPalletsCommand = null;
					_viewPalletsCommand = null;
					_exportOrderStatusCommand = null;
					_openOrderTransfersCommand = null;
					_viewAttachmentsCommand = null;
					_manageProductionIsClosedCommand = null;
                    _manageSalesIsClosedCommand = null;
					_printSelectedOrdersStatusCommand = null;
					_showProductionOrderRowRecapCommand = null;
					_openProductionMaterialsCommand = null;
                    _viewBomCommand = null;
                    _bomShippedRecapCommand = null;
				}
				
				// The flag is set even when disposing is false, so a later call with true skips
				// clearing the commands.
				disposedValue = true;
			}
        }        
        
        #endregion
    }
}
