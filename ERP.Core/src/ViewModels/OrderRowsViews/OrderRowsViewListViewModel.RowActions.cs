/*
 * Row-level commands for the order rows list. Each Can... predicate decides whether a command is
 * available for the selected OrderRowItem, and the paired action opens a child window or dialog
 * through WindowsManager, or delegates to OrderWindowActionsViewModel and other static helpers.
 * The add-window and deliveries closing handlers decide whether a window may close: they
 * auto-save, validate or ask the user, and they detach themselves before calling Close so that
 * Close does not run them again. Some actions open their own ErpDatabaseContainer and dispose it
 * at the end of a using block, while others work on the list's shared DbContext.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.CasesOrders.Sections;
using ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows;
using ERP.Core.UserControls.Orders;
using ERP.Core.UserControls.OrderTransfers;
using ERP.Core.UserControls.Pallets;
using ERP.Core.UserControls.ProductionOrderRowFinals;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.Orders;
using ERP.Core.ViewModels.OrderRowsView;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Pdf;
using FluentValidation;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.OrderRowsViews
{
    public partial class OrderRowsViewListViewModel : BaseViewListViewModel<OrderRowItem>
    {
        #region --- ON CLOSING EVENT ---

        /// <summary>
        /// Closing handler for an add window whose DataContext is a DynaSheetsOrderAddViewModel. It
        /// runs synchronously up to its first await, so e.Cancel must be set before the dialog is
        /// awaited. Otherwise WPF would already have closed the window.
        /// </summary>
        public static async void onClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The handler expects sender to be an AddWindow whose DataContext is a
            // DynaSheetsOrderAddViewModel. Both values come from as-casts and are then
            // dereferenced.
            AddWindow window = sender as AddWindow;
            DynaSheetsOrderAddViewModel dynaSheetsOrderAddViewModel = window.DataContext as DynaSheetsOrderAddViewModel;

            // Example: with Id = 0 this branch is taken whatever the number. With Id = 15 and a
            // number other than EmptyDocumentNumber it is also taken. Only Id = 15 with the number
            // still equal to EmptyDocumentNumber falls through to the cancel-and-ask path.
            if (
                MathExtensions.IsNullOrZero(dynaSheetsOrderAddViewModel.Model.Entity.Id) || (
                    dynaSheetsOrderAddViewModel.Model.Entity.DocumentNumber != DynaSheetsOrderModel.EmptyDocumentNumber
                )
            )
            {
                // An auto-save happens only for a real, unsaved, unlocked number that does not
                // contain "###". Both returns leave e.Cancel false, so the window closes whether
                // or not anything was saved.
                if (
                    dynaSheetsOrderAddViewModel.Model.Entity.DocumentNumber != DynaSheetsOrderModel.EmptyDocumentNumber &&
                    !dynaSheetsOrderAddViewModel.HasSaved &&
                    !dynaSheetsOrderAddViewModel.Model.Entity.DocumentNumber.Contains("###") &&
                    !dynaSheetsOrderAddViewModel.Model.IsLocked
                )
                {
                    dynaSheetsOrderAddViewModel.Model.Save(dynaSheetsOrderAddViewModel.DbContext);
                }
                else
                {
                    return;
                }

                return;
            }
            else
            {
                // Holds the close back while the user is asked whether to drop the order that was
                // already created.
                e.Cancel = true;
            }

            var result = await window.ShowMessageAsync(App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), "", MessageDialogStyle.AffirmativeAndNegative,
                new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                });
            // On Yes, the order is deleted in a short-lived context and the window is closed. On
            // No, Cancel stays true and the window remains open.
            if (result == MessageDialogResult.Affirmative)
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dynaSheetsOrderAddViewModel.Model.Delete(dbContext);
                }
                // The handler is detached before Close so that closing again does not re-enter it
                // and show the question a second time.
                window.Closing -= onClosing;
                window.Close();
            }
        }
        #endregion

        /// <summary>
        /// Sheets orders must pass LockHelpers.LockedAlert before an edit window opens, and a false
        /// result aborts. Other order types open straight away. A null TypeId is passed as 0 by
        /// GetValueOrDefault.
        /// </summary>
        public override async void Edit(OrderRowItem orderRowItem)
        {
            if (orderRowItem.TypeId == OrderModel.SheetsOrderId)
            {
                if (!await LockHelpers.LockedAlert(orderRowItem.Id, "Order"))
                {
                    return;
                }
            }

            WindowsManager.OpenWindow(GetEditWindow(orderRowItem.Id, orderRowItem.TypeId.GetValueOrDefault()), "Orders.OrderEdit.Title.Label", OnEditWindowClosing);
        }

        /// <summary>
        /// Closing handler for the edit window. It never sets Cancel, so the window always closes.
        /// Only a DynaSheetsOrderEditViewModel context is auto-saved, and only when it is unsaved,
        /// unlocked and its document number has no "###". Any other DataContext is ignored.
        /// </summary>
        private async void OnEditWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EditWindow window = sender as EditWindow;

            if (window.DataContext is DynaSheetsOrderEditViewModel)
            {
                DynaSheetsOrderEditViewModel viewModel = window.DataContext as DynaSheetsOrderEditViewModel;
                if (!viewModel.HasSaved && !viewModel.Model.Entity.DocumentNumber.Contains("###") && !viewModel.Model.IsLocked)
                {
                    viewModel.Model.Save(viewModel.DbContext);
                }
            }
        }

        /// <summary>
        /// Opens a second copy of the order rows list in its own child window, maximized.
        /// SizeToContent is Manual so the control's size does not dictate the window size.
        /// </summary>
        public override void Undock(object param)
        {
            OrderRowsViewList OrderRowsViewListControl = new OrderRowsViewList();

            var contentPresenterTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(OrderRowsViewListControl);

            Child childWindow = new Child(contentPresenterTemplate)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            WindowsManager.OpenWindow(childWindow, "Views.MainWindow.Menu.Items.OrdersList.Text");
        }

        #region --- VIEW STATUS ---

        /// <summary>
        /// Requires a row with HasStatus, plus the shared status check on its production order row
        /// id.
        /// </summary>
        private bool CanViewStatus(OrderRowItem orderRowItem)
        {
            return orderRowItem != null && orderRowItem.HasStatus && OrderWindowActionsViewModel.CanViewStatus(orderRowItem.ProductionOrderRowId);
        }

        private async Task ViewStatus(OrderRowItem orderRowItem)
        {
            // Uses ProductionOrderRowId.Value, so the row must have passed CanViewStatus. The row
            // is then reloaded so that the list shows any status change.
            OrderWindowActionsViewModel.ViewStatus(orderRowItem.ProductionOrderRowId.Value, DbContext, Window);
            await RefreshItem(orderRowItem);
        }

        #endregion

        #region --- OPEN DELIVERIES ---

        /// <summary>
        /// Available only for rows linked to a sales order row that is not closed.
        /// SalesOrderRowIsClosed is read with .Value whenever SalesOrderRowId is set.
        /// </summary>
        public bool CanOpenDeliveries(OrderRowItem orderRowItem)
        {
            if (orderRowItem != null)
            {
                if (orderRowItem.SalesOrderRowId.HasValue)
                {
                    return
                        !orderRowItem.SalesOrderRowIsClosed.Value;
                }
            }

            return false;
        }

        /// <summary>
        /// The context created here is disposed as soon as the static overload returns.
        /// </summary>
        private void OpenDeliveries(OrderRowItem orderRowItem)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                OpenDeliveries(orderRowItem.SalesOrderRowId.Value, dbContext, Window);
            }
        }

        /// <summary>
        /// Loads the sales order row with its deliveries and order eagerly, because the title needs
        /// Order and the editor needs Deliveries. First throws if no row has that id.
        /// </summary>
        public static void OpenDeliveries(int salesOrderRowId, ErpDatabaseContainer dbContext, DynaWindow window)
        {
            SalesOrderRow salesOrderRow = dbContext.SalesOrderRows
                .Include(x => x.Deliveries)
                .Include(x => x.Order)
                .Where(x => x.Id == salesOrderRowId).First();
            SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel = new SalesOrderRowCollectionItemViewModel(
                new SalesOrderRowModel(salesOrderRow),
                window,
                dbContext,
                null,
                false,
                true
            );

            // The deliveries editor is bound to the collection-item view model built above, and
            // its window opens centred and maximized.
            Child childWindow = new Child(new UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows.Deliveries { DataContext = salesOrderRowCollectionItemViewModel });
            childWindow.SizeToContent = SizeToContent.Manual;
            childWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            childWindow.WindowState = WindowState.Maximized;
            // The inner deliveries list is prepared before the dialog opens.
            salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.OnWindowOpened();

            // Example title: with RowNumber 4 the zero-based number becomes 5, formatted "00",
            // giving the Deliveries label, ": ", the document number, then ".05".
            // OnDeliveriesWindowClosing decides whether the dialog may close.
            WindowsManager.OpenWindowDialog(childWindow, window, Properties.Resources.Views_MainWindow_Menu_Items_Deliveries_Text + ": " + salesOrderRow.Order.DocumentNumber + "." + (salesOrderRow.RowNumber + 1).ToString("00"), null, OnDeliveriesWindowClosing);
        }

        /// <summary>
        /// Three-stage close check. First, blocking errors from each delivery and from the
        /// row-level validator are gathered. Only if there are none, warnings and tolerance checks
        /// follow. Any error or warning text leads to a Yes/No question before closing.
        /// </summary>
        private static async void OnDeliveriesWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Child window = sender as Child;
            SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel = window.DataContext as SalesOrderRowCollectionItemViewModel;
            // Collected message lines are joined with newlines, with no leading separator before
            // the first one.
            string errors = string.Empty;

            if (salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.HasErrors)
            {
                e.Cancel = true;
                // Raising HasErrors again refreshes the bindings that display the error state.
                salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.NotifyPropertyChanged(nameof(salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.HasErrors));

                // Each delivery is re-validated so that its Errors list is current before it is
                // read.
                foreach (DeliveryModel deliveryModel in salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.DeliveryCollectionItemViewModels.Select(x => x.Model))
                {
                    deliveryModel.Validate();

                    foreach (FluentValidation.Results.ValidationFailure error in deliveryModel.Errors)
                    {
                        if (!string.IsNullOrEmpty(errors))
                        {
                            errors += System.Environment.NewLine;
                        }
                        // Example: RowNumber 0 and Sequence 2 give the prefix "1.3: " before the
                        // message, since both parts are shown one-based.
                        errors += string.Format("{0}.{1}: {2}", salesOrderRowCollectionItemViewModel.Model.Entity.RowNumber + 1, deliveryModel.Entity.Sequence + 1, error.ErrorMessage);
                    }
                }
            }

            // The row-level delivery validator runs even when delivery errors were found, and its
            // messages are appended to the same text.
            var validationResult = salesOrderRowCollectionItemViewModel.Model.SalesOrderRowDeliveryValidator.Validate(salesOrderRowCollectionItemViewModel.Model);
            if (validationResult.Errors != null && validationResult.Errors.Any())
            {
                e.Cancel = true;

                foreach (var error in validationResult.Errors)
                {
                    if (!string.IsNullOrEmpty(errors))
                    {
                        errors += System.Environment.NewLine;
                    }
                    errors += error.ErrorMessage;
                }
            }

            // On Yes the window closes without saving the invalid state. On No, Cancel stays true
            // and the user can go on editing.
            if (!string.IsNullOrEmpty(errors))
            {
                var result = await window.ShowMessageAsync("Ci sono degli elementi non validi, le modifiche non verranno salvate. Chiudere?", errors, MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                });
                if (result == MessageDialogResult.Affirmative)
                {
                    window.Closing -= OnDeliveriesWindowClosing;
                    window.Close();
                }
            }
            else
            {
                // Reached only when there are no errors at all. From here on, messages are
                // warnings that the user may accept.
                var warnings = string.Empty;

                var warningValidationResult = salesOrderRowCollectionItemViewModel.Model.SalesOrderRowDeliveryWarningValidator.Validate(salesOrderRowCollectionItemViewModel.Model);
                if (warningValidationResult.Errors != null && warningValidationResult.Errors.Any())
                {
                    // Cancel is set here, and the tolerance checks below set it before their
                    // queries. A non-empty text brings up the dialog; with no text the window is
                    // closed at the end.
                    e.Cancel = true;

                    foreach (var warning in warningValidationResult.Errors)
                    {
                        if (!string.IsNullOrEmpty(warnings))
                        {
                            warnings += System.Environment.NewLine;
                        }
                        warnings += warning.ErrorMessage;
                    }
                }

                // When tolerance checks apply, the close is always held back first, because the
                // checks await database queries. The end of the handler then closes the window if
                // no warning text results.
                if (ToleranceHelper.CanCheckSalesOrderRowDeliveries(salesOrderRowCollectionItemViewModel.Model.Entity))
                {
                    e.Cancel = true;
                    // The tolerance queries use their own context, disposed once both checks are
                    // done.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (await ToleranceHelper.HasProductionOrderRowToleranceWarning(salesOrderRowCollectionItemViewModel.Model.Entity, salesOrderRowCollectionItemViewModel.Model.Entity.Quantity, dbContext))
                        {
                            var quantityProduced = await ToleranceHelper.GetProductionOrderRowProduced(salesOrderRowCollectionItemViewModel.Model.Entity, dbContext);
                            // A null produced quantity is treated as 0 when the tolerance and
                            // current percentages are computed. Both percentages are shown with
                            // two decimals.
                            var check = ToleranceHelper.GetSalesOrderRowToleranceWarning(salesOrderRowCollectionItemViewModel.Model.Entity, quantityProduced == null ? 0 : quantityProduced.Value, dbContext);
                            // Each tolerance warning is appended with a leading newline, so the
                            // text may begin with an empty line.
                            warnings += Environment.NewLine + Properties.Resources.Entities_Delivery_Properties_ProductedOutTolerance_Label + ". " + string.Format(Properties.Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label, check.TolerancePercentage.ToString("N2"), check.CurrentPercentage.ToString("N2"));
                        }

                        // The quantity scheduled to send is compared against the sales order row
                        // tolerance, independently of the production check above.
                        decimal quantityScheduledForProduction = await ToleranceHelper.GetSalesOrderRowScheduledToSend(salesOrderRowCollectionItemViewModel.Model.Entity, dbContext);
                        if (ToleranceHelper.HasSalesOrderRowToleranceWarning(salesOrderRowCollectionItemViewModel.Model.Entity, quantityScheduledForProduction, dbContext))
                        {
                            var check = ToleranceHelper.GetSalesOrderRowToleranceWarning(salesOrderRowCollectionItemViewModel.Model.Entity, quantityScheduledForProduction, dbContext);
                            warnings += Environment.NewLine + Properties.Resources.Entities_Delivery_Properties_PlannedOutTolerance_Label + ". " + string.Format(Properties.Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label, check.TolerancePercentage.ToString("N2"), check.CurrentPercentage.ToString("N2"));
                        }
                    }
                }

                // With warning text, the user decides. Yes detaches the handler and closes the
                // window. No leaves the window open, because Cancel is already true.
                if (!string.IsNullOrEmpty(warnings))
                {
                    var result = await window.ShowMessageAsync(App.Resources.GetByKey("Default.Messages.WarningContinue.Label"), warnings, MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings()
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                    });
                    if (result == MessageDialogResult.Affirmative)
                    {
                        window.Closing -= OnDeliveriesWindowClosing;
                        window.Close();
                    }
                }
                else if (e.Cancel)
                {
                    // No warning text, but the close was held back earlier (by the warning
                    // validator or the tolerance path), so the window is closed explicitly here.
                    // When Cancel was never set, the handler simply returns and the window closes
                    // normally.
                    window.Closing -= OnDeliveriesWindowClosing;
                    window.Close();
                }
            }
        }
        #endregion

        #region --- Customer References ---

        /// <summary>
        /// Shows an order's customer references read-only, using the list's shared DbContext. The
        /// using block disposes the OrderModel once OpenWindowDialog returns.
        /// </summary>
        public void ViewCustomerReferences(int orderId)
        {
            using (OrderModel orderModel = new OrderModel(orderId, DbContext))
            {
                OrderCustomerReferences orderCustomerReferences = new OrderCustomerReferences();
                orderCustomerReferences.DataContext = new OrderCustomerReferencesViewModel(orderModel, readOnly: true);

                Child window = new Child(orderCustomerReferences)
                {
                    ShowMaxRestoreButton = false,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Normal,
                };
                // A null resource falls back to an empty title.
                WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.Entities_SalesOrder_Properties_CustomerReference_Label ?? "");
            }
        }

        #endregion

        #region --- VIEW PALLETS ---

        /// <summary>
        /// Checks only HasPallets, not the production order row id.
        /// </summary>
        private bool CanViewPallets(OrderRowItem orderRowItem)
        {
            return orderRowItem != null && orderRowItem.HasPallets;
        }

        private void ViewPallets(OrderRowItem orderRowItem)
        {
            // The cast to int requires ProductionOrderRowId to have a value.
            ProductionOrderRowPalletsViewModel.OpenWindow((int)orderRowItem.ProductionOrderRowId);
        }

        #endregion

        #region --- OPEN FINAL ---

        /// <summary>
        /// Requires a non-null, non-zero production order row id. A null ProductionOrderRowIsClosed
        /// counts as not closed, so only rows known to be closed can open the final window.
        /// </summary>
        private bool CanOpenFinal(OrderRowItem orderRowItem)
        {
            if (orderRowItem != null && !orderRowItem.ProductionOrderRowId.IsNullOrZero())
            {
                return orderRowItem.ProductionOrderRowIsClosed ?? false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The final window is maximized with manual sizing and uses the Pallets menu text as its
        /// title.
        /// </summary>
        private void OpenFinal(OrderRowItem orderRowItem)
        {
            Child childWindow = new Child(new UserControls.ProductionOrderRowFinals.ProductionOrderRowFinals((int)orderRowItem.ProductionOrderRowId));
            childWindow.WindowState = WindowState.Maximized;
            childWindow.SizeToContent = SizeToContent.Manual;

            WindowsManager.OpenWindow(childWindow, Properties.Resources.Views_MainWindow_Menu_Items_Pallets_Text ?? "");
        }

        #endregion

        #region --- VIEW CONSUMED PALLETS ---

        /// <summary>
        /// Depends only on the row's HasConsumedPallets flag.
        /// </summary>
        private bool CanViewConsumedPallets(OrderRowItem orderRowItem)
        {
            return orderRowItem != null && orderRowItem.HasConsumedPallets;
        }

        private void ViewConsumedPallets(OrderRowItem orderRowItem)
        {
            // The model supplies ConsumedPalletModels to the status list. It is disposed when
            // OpenWindowDialog returns.
            using (ProductionOrderRowModel productionOrderRowModel = new ProductionOrderRowModel((int)orderRowItem.ProductionOrderRowId, DbContext))
            {
                PalletStatusViewList palletStatusViewListControl = new PalletStatusViewList();
                // createFilters: false builds the pallet status list without its filters.
                palletStatusViewListControl.DataContext = new PalletStatusViewModel(productionOrderRowModel.ConsumedPalletModels, createFilters: false);

                Child window = new Child(palletStatusViewListControl);
                // Fixed 1450 by 850 window. With the max/restore button hidden and a Normal state,
                // it keeps that size.
                window.SetStaticDimensions(1450, 850);
                window.ShowMaxRestoreButton = false;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                window.WindowState = WindowState.Normal;

                WindowsManager.OpenWindowDialog(window, Window, Properties.Resources.Views_MainWindow_Menu_Items_Pallets_Text ?? "");
            }
        }

        #endregion

        #region --- VIEW ATTACHMENTS ---

        /// <summary>
        /// Attachments need a production order row id. A null row or a row without one returns
        /// false.
        /// </summary>
        public bool CanViewAttachments(OrderRowItem orderRowItem)
        {
            if (orderRowItem != null)
            {
                return orderRowItem.ProductionOrderRowId.HasValue;
            }

            return false;
        }

        public void ViewAttachments(OrderRowItem orderRowItem)
        {
            // Relies on CanViewAttachments having confirmed that ProductionOrderRowId has a value.
            OrderWindowActionsViewModel.ViewAttachments(orderRowItem.ProductionOrderRowId.Value);
        }

        #endregion

        #region --- EXPORT ORDER STATUS ---

        private bool CanExportOrderStatus(OrderRowItem orderRowItem)
        {
            // The null check comes first, so the shared check is never reached with a null row.
            return orderRowItem != null && OrderWindowActionsViewModel.CanExportOrderStatus(orderRowItem.ProductionOrderRowId);
        }

        private async void ExportOrderStatus(OrderRowItem orderRowItem)
        {
            // Export with template selection, using the application's main window as the owner of
            // its dialogs.
            await OrderWindowActionsViewModel.ExportOrderStatusWithTemplateSelection(orderRowItem.ProductionOrderRowId.Value, Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow);
        }

        /// <summary>
        /// Static export with no window: it passes the row's document number to
        /// CasesOrderEditViewModel.ExportOrderConfirmationAsync and returns that call's list of
        /// strings unchanged.
        /// </summary>
        public static async Task<List<string>> WebSocketExportOrderStatus(OrderRowItem item)
        {
            var result = await CasesOrderEditViewModel.ExportOrderConfirmationAsync(item.DocumentNumber);

            return result;
        }

        #endregion

        #region --- GET ORDER ROW DATA ---

        /// <summary>
        /// Hidden when there is no session user type and for Customer users. Any other user type
        /// gets it for any non-null row.
        /// </summary>
        public bool CanShowProductionOrderRowRecap(OrderRowItem orderRowItem)
        {
            var userType = SessionHandler.GetUserType();
            if (userType == null)
            {
                return false;
            }

            if (userType is Customer)
            {
                return false;
            }

            return orderRowItem != null;
        }

        public void ShowProductionOrderRowRecap(OrderRowItem orderRowItem)
        {
            // Both ids are passed as they are, either of them possibly null.
            OrderWindowActionsViewModel.ShowProductionOrderRowRecap(orderRowItem.ProductionOrderRowId, orderRowItem.SalesOrderRowId);
        }
        #endregion

        #region --- PRINT SELECTED ORDERS STATUS ---

        /// <summary>
        /// Enabled as soon as at least one row in ItemsCollection is selected.
        /// </summary>
        public bool CanPrintSelectedOrdersStatus()
        {
            return ItemsCollection.Any(x => x.IsSelected == true);
        }

        /// <summary>
        /// Exports every selected row that passes CanExportOrderStatus and silently skips the rest.
        /// The awaits run one at a time, so file paths are collected in selection order.
        /// </summary>
        public async void PrintSelectedOrdersStatus()
        {
            List<OrderRowItem> items = ItemsCollection.Where(x => x.IsSelected == true).ToList();
            List<string> generatedFilePaths = new List<string>();

            foreach (var item in items)
            {
                if (CanExportOrderStatus(item))
                {
                    var result = await OrderWindowActionsViewModel.ExportOrderStatus(item.ProductionOrderRowId.Value, false);
                    if (result.Any())
                    {
                        generatedFilePaths.AddRange(result);
                    }
                }
            }

            if (generatedFilePaths.Any())
            {
                // The PDFs are merged into one file named OrderStatus_ followed by the current
                // day, month, year, hours, minutes and seconds run together. Nothing is merged or
                // opened when no row produced a file.
                var filePath = PdfUtils.MergeDocuments(generatedFilePaths, $"OrderStatus_{DateTime.Now:ddMMyyyyHHmmss}.pdf", true);
                if (!string.IsNullOrEmpty(filePath))
                {
                    // Process.Start opens the merged file with the system's default handler for
                    // its type.
                    System.Diagnostics.Process.Start(filePath);
                }
            }
        }
        #endregion

        #region -- OPEN PRODUCTION OBJECT ---

        /// <summary>
        /// Gating is delegated to OrderWindowActionsViewModel, after a null check on the row.
        /// </summary>
        private bool CanOpenProductionMaterials(OrderRowItem orderRowItem)
        {
            return orderRowItem != null && OrderWindowActionsViewModel.CanOpenProductionMaterials(orderRowItem.ProductionOrderRowId);
        }

        private void OpenProductionMaterials(OrderRowItem orderRowItem)
        {
            // Uses .Value, which requires CanOpenProductionMaterials to have passed.
            OrderWindowActionsViewModel.OpenProductionMaterials(orderRowItem.ProductionOrderRowId.Value);
        }

        #endregion

        #region -- ORDER TRANSFERS --

        /// <summary>
        /// Needs both finished-good transfer settings to be non-empty and the session user to be an
        /// Employee. Any other user type makes employee null.
        /// </summary>
        public bool CanOpenOrderTransfers()
        {
            var employee = SessionHandler.GetUserType() as Employee;
            return !string.IsNullOrEmpty(AppSettings.GetValue("DepositInformations.FinishedGoodOrderTransfersTransactionTypeCode")) &&
                !string.IsNullOrEmpty(AppSettings.GetValue("DepositInformations.FinishedGoodOrderTransfersMachineCode")) &&
                employee != null;
        }

        /// <summary>
        /// Opens the transfers dialog at a fixed 1350 by 750. Its callback clears DbContext and
        /// ViewsDbContext before BuildList, so the list is rebuilt from fresh data after transfers.
        /// </summary>
        private async void OpenOrderTransfers()
        {
            Child childWindow = new Child(new FinishedGoodOrderTransfers());
            childWindow.SetStaticDimensions(1350, 750);
            childWindow.ShowMaxRestoreButton = false;
            childWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            childWindow.WindowState = WindowState.Normal;

            WindowsManager.OpenWindowDialog(childWindow, Window, Properties.Resources.Views_MainWindow_Menu_Items_FinishedGoodOrderTransfers_Text ?? "", () =>
            {
                DbContext = null;
                ViewsDbContext = null;
                BuildList();
            });
        }


        #endregion

        #region --- MANAGE SHOULD SYNC ---

        /// <summary>
        /// Rows without a production order row id, or with a status, cannot toggle sync. When
        /// machine load is enabled without validation for non-syncing saves, rows whose flag is
        /// already false cannot toggle it either.
        /// </summary>
        public bool CanManageShouldSync(OrderRowItem orderRowItem)
        {
            if (orderRowItem == null)
            {
                return false;
            }

            if (Domain.Utilities.DRUtils.IsMachineLoadEnabled &&
                !Domain.Utilities.DRUtils.ShouldMachineLoadValidateOrderSaveWhenShouldSyncIsFalse &&
                !orderRowItem.ProductionOrderRowShouldSync)
            {
                return false;
            }
            return !orderRowItem.ProductionOrderRowId.IsNullOrZero() &&
                   !orderRowItem.HasStatus;
        }

        /// <summary>
        /// Passes the current id and flag to the static ManageShouldSync. The callback flips the
        /// local flag and notifies OrderRowItem.ProductionOrderRowShouldSync, so the grid updates
        /// without reloading the list.
        /// </summary>
        public async void ManageShouldSync(OrderRowItem orderRowItem)
        {
            await OrderRowsViewListViewModel.ManageShouldSync(orderRowItem.ProductionOrderRowId, orderRowItem.ProductionOrderRowShouldSync, CurrentWindow, () =>
            {
                orderRowItem.ProductionOrderRowShouldSync = !orderRowItem.ProductionOrderRowShouldSync;
                orderRowItem.NotifyPropertyChanged(nameof(OrderRowItem.ProductionOrderRowShouldSync));
            });
        }

        #endregion
    }
}
