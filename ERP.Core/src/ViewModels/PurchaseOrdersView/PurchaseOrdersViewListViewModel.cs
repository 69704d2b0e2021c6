/*
 * Lists purchase orders from the views database, filtered by the subcontractor flag and, when the
 * signed-in user is limited to product groups, by those groups. It opens add, edit, view, export,
 * PDF, e-mail and status windows for the listed orders. The constructor registers the default
 * filters and builds at once. Build loads each page with its row items, strips rows outside the
 * user's groups and fills ItemsCollection. Edit chooses a read-only or editable window from the
 * user's groups, CustomizedCode.IsQualeTro and the order state. The add window's closing handler
 * deletes an order the user abandons after it was stored but not saved.
 */
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.UserControls.PurchaseOrdersView;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MiniExcelLibs;
using Infralution.Localization.Wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Properties;
using ERP.Core.UserControls.UtilityDynaReport.PurchaseOrdersCheckStatus;
using System.Collections.ObjectModel;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.ViewModels.PurchaseOrders;

namespace ERP.Core.ViewModels.PurchaseOrdersView
{
    public class PurchaseOrdersViewListViewModel : BaseViewListViewModel<PurchaseOrderItem>
    {
        public PurchaseOrdersViewFilterViewModel _purchaseOrdersViewFilterViewModel;
        /// <summary>
        /// Created once with BuildList as its callback, so filter changes rebuild this list.
        /// </summary>
        public override BaseViewFilterViewModel<PurchaseOrderItem> FilterViewModel
        {
            get
            {
                if (_purchaseOrdersViewFilterViewModel == null)
                {
                    _purchaseOrdersViewFilterViewModel = new PurchaseOrdersViewFilterViewModel(BuildList);
                }

                return _purchaseOrdersViewFilterViewModel;
            }
        }

        private DelegateCommand _openProductCommand;
        public DelegateCommand OpenProductCommand
        {
            get
            {
                if (_openProductCommand == null)
                {
                    // The command parameter is cast straight to int, so it must be a boxed product
                    // id.
                    _openProductCommand = new DelegateCommand(param => OpenProduct((int)param));
                }

                return _openProductCommand;
            }
        }

        private DelegateCommand _exportRowPdfCommand;
        public DelegateCommand ExportRowPdfCommand
        {
            get
            {
                if (_exportRowPdfCommand == null)
                {
                    // ExportPdf returns a Task that the command does not await.
                    _exportRowPdfCommand = new DelegateCommand(param => ExportPdf(param as PurchaseOrderItem), param => CanExportPdf());
                }

                return _exportRowPdfCommand;
            }
        }

        private DelegateCommand _sendCommand;
        public DelegateCommand SendCommand
        {
            get
            {
                if (_sendCommand == null)
                {
                    _sendCommand = new DelegateCommand(param => Send(param as PurchaseOrderItem), param => CanSend());
                }

                return _sendCommand;
            }
        }

        private DelegateCommand _openPurchaseOrdersCheckStatusCommand;
        public DelegateCommand OpenPurchaseOrdersCheckStatusCommand
        {
            get
            {
                if (_openPurchaseOrdersCheckStatusCommand == null)
                {
                    _openPurchaseOrdersCheckStatusCommand = new DelegateCommand(param => OpenPurchaseOrdersCheckStatus(), param => CanOpenPurchaseOrdersCheckStatus());
                }

                return _openPurchaseOrdersCheckStatusCommand;
            }
        }

        private List<string> _defaultIncludes;
        /// <summary>
        /// Build includes each path listed here; PurchaseOrderRowItems is needed so rows can be
        /// filtered by product group and flattened by Export.
        /// </summary>
        public override List<string> DefaultIncludes
        {
            get
            {
                if (_defaultIncludes == null)
                {
                    _defaultIncludes = new List<string>()
                    {
                        "PurchaseOrderRowItems",
                    };
                }

                return _defaultIncludes;
            }
        }

        public bool IsSubcontractorWork { get; set; }

        public Currency _systemCurrency;
        /// <summary>
        /// Read once from CurrencyModel.GetDefaultCurrency and cached for the life of this view
        /// model.
        /// </summary>
        public Currency SystemCurrency
        {
            get
            {
                if (_systemCurrency == null)
                {
                    _systemCurrency = CurrencyModel.GetDefaultCurrency();
                }

                return _systemCurrency;
            }
        }

        private UserControl _editableListActions;
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new PurchaseOrdersViewEditableListSelectableActions() { DataContext = this };
                }

                return _editableListActions;
            }
        }

        public PurchaseOrdersViewListViewModel(bool isSubcontractorWork)
        {
            IsSubcontractorWork = isSubcontractorWork;
            // The lambda reads the IsSubcontractorWork property rather than the argument, so each
            // query uses the property's value at that time.
            DefaultWhereExpressions.Add(x => x.IsSubcontractorWork == IsSubcontractorWork);
            List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();
            // An empty group list means no restriction, so only users with groups get the extra
            // filter.
            if (userProductGroups.Any())
            {
                // Keeps orders with at least one row in the user's groups; rows from other groups
                // are removed later in Build.
                DefaultWhereExpressions.Add(x => x.PurchaseOrderRowItems.Any(y => userProductGroups.Contains(y.ProductGroupId)));
            }
            // Called last so the first build already uses both default filters.
            BuildList();
        }

        public override void Undock(object param)
        {
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PurchaseOrdersViewList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            },
            "Views.MainWindow.Menu.Items.PurchaseOrders.Text");
        }

        /// <summary>
        /// Filters by whereExpression, adds includes, sorts, pages and runs the query. It adds each
        /// loaded order to ItemsCollection and returns the paged query.
        /// </summary>
        public override async Task<IQueryable<PurchaseOrderItem>> Build(CancellationToken currentCancellationToken, Expression<Func<PurchaseOrderItem, bool>> whereExpression, int skip, int take)
        {
            IQueryable<PurchaseOrderItem> query = ViewsDbContext.Set<PurchaseOrderItem>().Where(whereExpression);

            if (DefaultIncludes.Any())
            {
                foreach (string includePath in DefaultIncludes)
                {
                    query = query.Include(includePath);
                }
            }

            if (DefaultOrderExpressions.Any())
            {
                // Each order expression supplies a Dynamic LINQ fragment; they are joined with ",
                // " into one OrderBy clause, so the first has priority.
                var dynamicString = string.Join(", ", DefaultOrderExpressions.Select(x => x.DynamicString));
                query = query.OrderBy(dynamicString);
            }
            else
            {
                // Without configured ordering, the newest Id comes first, which keeps paging
                // stable.
                query = query.OrderByDescending(x => x.Id);
            }

            List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();
            // ManageQuery is skipped for users limited to product groups; for them TotalElements
            // is set from the loaded count instead.
            if (!userProductGroups.Any())
            {
                await ManageQuery(query);
            }
            
            // Zero skips nothing and zero take means no limit, so 0/0 loads every matching order.
            if (!skip.IsNullOrZero())
            {
                query = query.Skip(skip);
            }

            if (!take.IsNullOrZero())
            {
                query = query.Take(take);
            }

            List<PurchaseOrderItem> queryItems = await query.ToListAsync(currentCancellationToken);
            // A copy is iterated and each row list is copied too, so rows can be removed while
            // looping.
            foreach (PurchaseOrderItem viewItem in queryItems.ToList())
            {
                if (userProductGroups.Any())
                {
                    foreach (PurchaseOrderRowItem purchaseOrderRowItem in viewItem.PurchaseOrderRowItems.ToList())
                    {
                        if (!userProductGroups.Contains(purchaseOrderRowItem.ProductGroupId))
                        {
                            // Removes the row only from the loaded item, so a restricted user
                            // neither sees nor exports rows outside their groups.
                            viewItem.PurchaseOrderRowItems.Remove(purchaseOrderRowItem);
                        }
                    }
                }
                // The one-millisecond delay yields between items and throws once the token is
                // cancelled, stopping a superseded build part-way.
                await Task.Delay(1, currentCancellationToken);
                ItemsCollection.Add(viewItem);
            }

            if (userProductGroups.Any())
            {
                // For restricted users the total is the number of orders loaded in this pass, not
                // the full count of matches.
                TotalElements = ItemsCollection.Count;
            }

            return query;
        }

        /// <summary>
        /// Opens a maximized add window for a new order, using the list's subcontractor flag and
        /// the onClosing handler.
        /// </summary>
        public override void Add(object param)
        {
            DynaWindow addWindow = new AddWindow(
                                new PurchaseOrderAdd(null, new PurchaseOrderModel(new PurchaseOrder()), IsSubcontractorWork))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(addWindow, "PurchaseOrders.PurchaseOrderAdd.Title.Label", onClosing);
        }

        public override void Edit(PurchaseOrderItem viewItem)
        {
            // The same group list drives the permission check below and is passed to the edit
            // control.
            List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();

            PurchaseOrderEdit purchaseOrderEdit = new PurchaseOrderEdit(null, viewItem.Id, false, userProductGroups);

            // Collects the product group of every non-deleted row of this order from the main
            // database, not the views database.
            List<int> purchaseOrderRowsProductGroupIds = DbContext.PurchaseOrderRows.Include("Product")
                .Where(x => !x.IsDeleted && x.PurchaseOrderId == viewItem.Id)
                .Select(x => x.Product.ProductGroupId).ToList();

            // If any row falls outside the user's groups, the order opens read-only, which blocks
            // edits to rows the user cannot see.
            if (userProductGroups.Any() && purchaseOrderRowsProductGroupIds.Any(x => !userProductGroups.Contains(x)))
            {
                // For QualeTro, orders not in the editing state may still switch mode from the
                // read-only window.
                if (CustomizedCode.IsQualeTro() && viewItem.StateId != DynaOutboundProductTransactionModel.EditingStateId)
                {
                    ((PurchaseOrderEditViewModel)purchaseOrderEdit.DataContext).CanViewSwitchMode = true;
                }

                DynaWindow purchaseOrderViewWindow = new ViewWindow(purchaseOrderEdit)
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual,
                };
                var title = App.Resources.GetByKey("PurchaseOrders.PurchaseOrderView.Title.Label");
                WindowsManager.OpenWindow(purchaseOrderViewWindow, title);
                return;
            }

            // Outside QualeTro every permitted order opens for editing, with a new control built
            // without the group list.
            if (!CustomizedCode.IsQualeTro())
            {
                DynaWindow purchaseOrderEditWindow = new EditWindow(
                new PurchaseOrderEdit(null, viewItem.Id, false))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual,
                };
                WindowsManager.OpenWindow(purchaseOrderEditWindow, "PurchaseOrders.PurchaseOrderEdit.Title.Label");
                return;
            }

            // For QualeTro only orders in the editing state open editable; any other state opens
            // read-only with mode switching allowed.
            if (viewItem.StateId != DynaOutboundProductTransactionModel.EditingStateId)
            {
                ((PurchaseOrderEditViewModel)purchaseOrderEdit.DataContext).CanViewSwitchMode = true;
                DynaWindow purchaseOrderViewWindow = new ViewWindow(purchaseOrderEdit)
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual,
                };
                var title = App.Resources.GetByKey("PurchaseOrders.PurchaseOrderView.Title.Label");
                WindowsManager.OpenWindow(purchaseOrderViewWindow, title);
            }
            else
            {
                DynaWindow purchaseOrderEditWindow = new EditWindow(purchaseOrderEdit)
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual,
                };
                var title = App.Resources.GetByKey("PurchaseOrders.PurchaseOrderEdit.Title.Label");
                WindowsManager.OpenWindow(purchaseOrderEditWindow, title);
            }
        }

        /// <summary>
        /// Both the order and its inner rows list are flagged as opened in view before the window
        /// is created.
        /// </summary>
        public override void View(PurchaseOrderItem viewItem)
        {
            List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();
            PurchaseOrderEdit purchaseOrderEdit = new PurchaseOrderEdit(null, viewItem.Id, false, userProductGroups);

            ((PurchaseOrderEditViewModel)purchaseOrderEdit.DataContext).IsOpenedInView = true;
            ((PurchaseOrderEditViewModel)purchaseOrderEdit.DataContext).PurchaseOrderRowsInnerEditableListViewModel.IsOpenedInView = true;

            ViewWindow viewWindow = new ViewWindow(purchaseOrderEdit)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            var title = App.Resources.GetByKey("PurchaseOrders.PurchaseOrderView.Title.Label");
            WindowsManager.OpenWindow(viewWindow, title);
        }

        public override void Export()
        {
            // Flattens the rows of the loaded orders, newest document date first, then by document
            // number and Id descending, with each order's rows in row-number order.
            var accessibleItemsCollection = ItemsCollection.SelectMany(x => x.PurchaseOrderRowItems).OrderByDescending(x => x.PurchaseOrderItem.DocumentDate)
                .ThenByDescending(x => x.PurchaseOrderItem.DocumentNumber)
                .ThenByDescending(x => x.PurchaseOrderItem.Id)
                .ThenBy(x => x.RowNumber).ToList();

            var goodCollection = new ObservableCollection<PurchaseOrderRowItem>(accessibleItemsCollection);

            PurchaseOrdersViewExportViewModel exportViewModel = new PurchaseOrdersViewExportViewModel(goodCollection);

            // The page limit equals the row count, so one page holds every exported row.
            exportViewModel.PageLimit = ItemsCollection.SelectMany(x => x.PurchaseOrderRowItems).Count();

            BaseViewExportWindow exportWindow = new BaseViewExportWindow(exportViewModel);
            WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
        }

        private bool CanExportPdf()
        {
            return true;
        }

        public async Task ExportPdf(PurchaseOrderItem item)
        {
            // Waits 200 ms before exporting, then opens the first exported file with the shell's
            // default program.
            await Task.Delay(200);
            (List<string> exportFilesPath, _) = await PurchaseOrderAddViewModel.Export(
                new PurchaseOrderModel(item.Id, DbContext),
                DbContext, Window ?? (Application.Current.MainWindow as MetroWindow));
            if (exportFilesPath.Any())
            {
                System.Diagnostics.Process.Start(exportFilesPath.First());
            }
        }

        /// <summary>
        /// Returns without asking if the order was never stored (Id null or zero) or was saved.
        /// Otherwise it cancels the close and asks the user.
        /// </summary>
        private async void onClosing(object sender, CancelEventArgs e)
        {
            var window = sender as AddWindow;
            PurchaseOrderAddViewModel addAssetViewModel = window.DataContext as PurchaseOrderAddViewModel;

            if (addAssetViewModel.Model.Entity.Id.IsNullOrZero() || addAssetViewModel.IsSaved)
            {
                return;
            }

            // Cancelled before the await, because the close goes ahead as soon as the handler
            // yields.
            e.Cancel = true;

            MetroDialogSettings dialogSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
            };

            MessageDialogResult result = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), "", MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

            // On yes, the add is cancelled and the stored order deleted; the handler is detached
            // first so Close does not ask again. On no, the window stays open.
            if (result == MessageDialogResult.Affirmative)
            {
                addAssetViewModel.CancelAsync();
                addAssetViewModel.Model.Delete(DbContext);
                window.Closing -= new CancelEventHandler(onClosing);
                window.Close();
            }
        }

        private void OpenProduct(int id)
        {
            ProductsEditableListViewModel.OpenEditWindow(id, null, null, true);
        }

        #region SendCommand

        public bool CanSend()
        {
            return true;
        }

        /// <summary>
        /// Uses its own context and model, both disposed when the using block ends. The export runs
        /// with its extra true flag, and the first file becomes the mail attachment for the mail
        /// dialog.
        /// </summary>
        public async void Send(PurchaseOrderItem item)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            using (PurchaseOrderModel purchaseOrderModel = new PurchaseOrderModel(item.Id, dbContext))
            {
                (List<string> exportFilesPath, string purchaseOrderNumber) = await PurchaseOrderAddViewModel.Export(
                    purchaseOrderModel,
                    dbContext, Window ?? (Application.Current.MainWindow as MetroWindow), true);

                // If the export produced no file, no mail window opens.
                if (exportFilesPath.Any())
                {
                    EmailModel emailModel = purchaseOrderModel.BuildEmail(exportFilesPath.First(), purchaseOrderNumber);

                    WindowsManager.OpenWindowDialog(new MailWindow(emailModel), Window, ERP.Core.Properties.Resources.Emails_EmailSend_Title_Label);
                }
            }
        }

        #endregion
        #region OpenPurchaseOrdersCheckStatusCommand

        public bool CanOpenPurchaseOrdersCheckStatus()
        {
            return true;
        }

        /// <summary>
        /// Opens the purchase order status check in a maximized child window.
        /// </summary>
        public void OpenPurchaseOrdersCheckStatus()
        {
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PurchaseOrdersCheckStatus()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            },
            "PurchaseOrders.CheckPurchaseOrdersStatus.Title.Label");
        }

        #endregion
    }
}
