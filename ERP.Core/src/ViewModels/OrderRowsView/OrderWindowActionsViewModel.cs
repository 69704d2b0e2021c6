/*
 * Static actions behind an order-row view. Each one either guards a menu command or opens a window
 * or PDF for a production or sales order row. The guards return false for missing ids, except
 * CanViewPallets, which checks the database. Window actions wrap a user control and its view model
 * in a Child, set its size and placement, and open it through WindowsManager, usually with their
 * own short-lived database context. Order-status export starts with a template chosen in a dialog,
 * then runs either the row-level export (with optional BOM attachments) or an order-level
 * PdfExporter on a lazily loading context.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.UserControls.OrderRecap;
using ERP.Core.UserControls.OrderRowProductionMaterials;
using ERP.Core.UserControls.OrderRowsViews;
using ERP.Core.ViewModels.Boms;
using ERP.Core.ViewModels.OrderRecap;
using ERP.Core.ViewModels.OrderRowProductionMaterials;
using ERP.Core.ViewModels.Orders;
using ERP.Core.ViewModels.OrderRowsView;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Data.Entity;
using ERP.Domain.Components;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.OrderRowsView
{
    public static class OrderWindowActionsViewModel
    {
        /// <summary>
        /// Relies on IsNullOrZero, so null and 0 give false and any other id, such as 15, gives
        /// true; this gates ViewStatus.
        /// </summary>
        public static bool CanViewStatus(int? productionOrderRowId)
        {
            return !productionOrderRowId.IsNullOrZero();
        }

        /// <summary>
        /// Loads the row with its Order included, because the title needs the order's
        /// DocumentNumber, then opens the routing status list as a dialog owned by the given
        /// window. The model is disposed when the using block ends, after OpenWindowDialog returns.
        /// </summary>
        public static void ViewStatus(int productionOrderRowId, ErpDatabaseContainer dbContext, SolmelioWindow window)
        {
            using (var productionOrderRowModel = new ProductionOrderRowModel(productionOrderRowId, dbContext, new List<string>() { "Order" }))
            {
                // RowNumber is zero-based, so it is shifted by one and padded to two digits:
                // document "A100" with RowNumber 4 gives "A100.05".
                var codeDoc = productionOrderRowModel.Entity.Order.DocumentNumber + "." + (productionOrderRowModel.Entity.RowNumber + 1).ToString("00");
                var statusView = new Child(new UserControls.ProductionOrderRowRoutingStatus.ProductionOrderRowRoutingStatusViewList { DataContext = new ProductionOrderRowRoutingStatusViewModel(productionOrderRowModel) });
                statusView.ShowMaxRestoreButton = false;
                statusView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                statusView.WindowState = WindowState.Normal;

                // The same document-and-row code is rebuilt here with {2:00}, so RowNumber 0 shows
                // as "01" after the status label.
                WindowsManager.OpenWindowDialog(statusView, window, string.Format("{0} {1}.{2:00}", Resources.Views_MainWindow_Menu_Items_ProductionOrderRowRoutingStatus_Text, productionOrderRowModel.Entity.Order.DocumentNumber, productionOrderRowModel.Entity.RowNumber + 1));
            }
        }

        /// <summary>
        /// Same null-or-zero guard as CanViewStatus, used for the export command.
        /// </summary>
        public static bool CanExportOrderStatus(int? productionOrderRowId)
        {
            return !productionOrderRowId.IsNullOrZero();
        }

        public static async Task ExportOrderStatusWithTemplateSelection(int productionOrderRowId, MetroWindow window)
        {
            // When no window is passed, the application's main window is used; the cast yields
            // null if that window is not a MetroWindow.
            var currentWindow = window ?? Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow;

            var selectedTemplate = await Helpers.PdfTemplateHelper.GetPdfsPath(currentWindow, "OrderStatus*");

            // An empty or whitespace template name ends the method before any progress dialog is
            // shown.
            if (string.IsNullOrWhiteSpace(selectedTemplate))
            {
                return;
            }

            // The indeterminate loader is closed on both the success and the exception path, so a
            // failed export does not leave it on screen; the exception is not rethrown.
            var loader = await DialogManager.ShowProgressAsync(currentWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();
            try
            {
                await ExportOrderStatus(productionOrderRowId, selectedTemplate);
                await loader.CloseAsync();
            }
            catch (Exception)
            {
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// Template names are compared to selectedTemplate as text; only OrderStatus is matched
        /// explicitly, so every other name takes the generic order-level branch.
        /// </summary>
        public enum ExportOrderStatusTemplates
        {
            OrderStatus,
            OrderStatusSummary,
            OrderStatusPreStampa,
            OrderStatusInternal
        }

        /// <summary>
        /// An exact, case-sensitive match with "OrderStatus" goes to the row-level overload with
        /// its default of opening the files. Any other name is rendered by ExportOtherOrderStatus
        /// on a fresh context, and the result is either opened or reported as a save error.
        /// </summary>
        public static async Task ExportOrderStatus(int productionOrderRowId, string selectedTemplate)
        {
            if (selectedTemplate == ExportOrderStatusTemplates.OrderStatus.ToString())
            {
                await ExportOrderStatus(productionOrderRowId);
            }
            else
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading lets navigation properties outside the include list load while
                    // the template is filled; this only works while the context is alive, so the
                    // export is awaited inside the using block.
                    dbContext.Configuration.LazyLoadingEnabled = true;

                    var generatedFilePath = await ExportOtherOrderStatus(productionOrderRowId, selectedTemplate, dbContext);

                    // ExportOtherOrderStatus returns an empty string when its export throws, which
                    // is shown here as the save-error notification; a real path is passed to
                    // Process.Start.
                    if (string.IsNullOrWhiteSpace(generatedFilePath))
                    {
                        NotificationAlertManager.Send(string.Empty, Resources.Default_Messages_SaveError_Snackbar);
                    }
                    else
                    {
                        Process.Start(generatedFilePath);
                    }
                }
            }
        }

        /// <summary>
        /// Renders the order that owns the given production row with the named template. The
        /// include list preloads production and sales rows with product BOM details and material
        /// groups, the customer's city and province, and sales deliveries.
        /// </summary>
        public static async Task<string> ExportOtherOrderStatus(int productionOrderRowId, string selectedTemplate, ErpDatabaseContainer dbContext)
        {
            string generatedFilePaths = string.Empty;

            var defaultIncludes = new List<string>()
            {
                "ProductionOrderRows.Certification",
                "ProductionOrderRows.Order",
                "ProductionOrderRows.Quality",
                "ProductionOrderRows.Product.Boms.BomDetail",
                "ProductionOrderRows.Product.ProductGroup.Material",
                "SalesOrderRows.Product.Boms.BomDetail",
                "SalesOrderRows.Product.ProductGroup.Material",
                "Customer.City.Province",
                "SalesOrderRows.Deliveries"
            };

            // ToList runs the query first, so the OrderModel constructor runs in memory rather
            // than being translated to SQL. First throws if no row has the id, and because this is
            // outside the try, that exception reaches the caller.
            PdfExporter<Order> pdfExporter = new PdfExporter<Order>
            {
                DataSource = dbContext.ProductionOrderRows
                .Where(x => x.Id == productionOrderRowId).ToList()
                .Select(x => new OrderModel(x.ProductionOrderId, dbContext, defaultIncludes)).First(),
            };

            try
            {
                // Any exception from ExportTask is caught, and the method then returns the empty
                // string it started with, which callers read as failure.
                generatedFilePaths = await Exporter.ExportTask(
                pdfExporter,
                selectedTemplate,
                null,
                null,
                new Progress<int>(),
                false,
                true);
            }
            catch (Exception)
            {
            }

            return generatedFilePaths;
        }

        /// <summary>
        /// Adds the row's own PDF first, then, if the setting is on, the full paths of the BOM
        /// attachments. Any exception in the outer block is swallowed, and the list returned holds
        /// whatever paths were added before it.
        /// </summary>
        public static async Task<List<string>> ExportOrderStatus(int productionOrderRowId, bool shoudlPrint = true)
        {

            var generatedFilePaths = new List<string>();

            try
            {
                generatedFilePaths.Add(await ProductionOrderRowModel.Export(productionOrderRowId));

                // The setting is read on each call, so changing it takes effect on the next
                // export.
                if (AppSettings.GetValue<bool>("PdfExporter.ShoulPrintBomAttachments"))
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    using (var productionOrderRowModel = new ProductionOrderRowModel(productionOrderRowId, dbContext))
                    {
                        // Only printable, non-deleted attachments are included. A failure
                        // resolving one path puts a snackbar message in the queue and moves on, so
                        // the remaining attachments are still added.
                        foreach (var rowBomModelAttachment in productionOrderRowModel.BomModel.AttachmentModels.Where(x => x.Entity.IsPrintable && !x.Entity.IsDeleted))
                        {
                            try
                            {
                                generatedFilePaths.Add(AttachmentModel.GetFullPath(rowBomModelAttachment.Entity));
                            }
                            catch (Exception)
                            {
                                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Entities.CronJob.Properties.AlarmStockFailed.Label"));
                            }
                        }
                    }
                }

                // Files are opened only when something was produced and shoudlPrint is true; with
                // shoudlPrint false, the caller receives the paths unopened.
                if (generatedFilePaths.Any() && shoudlPrint)
                {
                    generatedFilePaths.StartAll();
                }
            }
            catch (Exception)
            {
            }

            return generatedFilePaths;
        }

        /// <summary>
        /// Returns the row export path without opening it. Any exception becomes an empty string,
        /// with no notification.
        /// </summary>
        public static async Task<string> WebSocketExportOrderStatus(int productionOrderRowId)
        {
            try
            {
                return await ProductionOrderRowModel.Export(productionOrderRowId);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Exports every production row of the order with the first template whose type item is
        /// named "OrderStatus". If none matches, FirstOrDefault gives null, and that null is passed
        /// on as the template source.
        /// </summary>
        private static async Task<List<string>> _exportStatus(OrderModel order)
        {
            List<string> files = new List<string>();

            // Copying to a list fixes the set of rows handed to the exporter.
            var models = order.ProductionOrderRowModels.ToList();

            var pdfExporter = new PdfExporter<ProductionOrderRow>
            {
                DataSource = models,
            };

            Database.PdfTemplate template;
            // The lookup model is disposed right after the query; a separate PdfTemplateModel
            // wrapping the found entity becomes the export source.
            using (var model = new PdfTemplateModel())
            {
                template = model.GetEntities(x => x.TypeIdComboBoxItem.Name == "OrderStatus", new List<string>() { nameof(PdfTemplate.TypeIdComboBoxItem) }).FirstOrDefault();
            }
            var source = new PdfTemplateModel(template);

            files.Add(await Exporter.ExportTask(
                pdfExporter,
                source,
                null,
                null,
                new Progress<int>(),
                false,
                true));

            return files;
        }

        /// <summary>
        /// Works like _exportStatus, but hands the whole Order to the exporter with the
        /// "OrderStatusSummary" template, and returns a one-element list.
        /// </summary>
        private static async Task<List<string>> _exportSummary(OrderModel order)
        {
            List<string> files = new List<string>();

            var pdfExporter = new PdfExporter<Order>
            {
                DataSource = order,
            };

            Database.PdfTemplate template;
            using (var model = new PdfTemplateModel())
            {
                template = model.GetEntities(x => x.TypeIdComboBoxItem.Name == "OrderStatusSummary", new List<string>() { nameof(PdfTemplate.TypeIdComboBoxItem) }).FirstOrDefault();
            }
            var source = new PdfTemplateModel(template);
            files.Add(await Exporter.ExportTask(
                pdfExporter,
                source,
                null,
                null,
                new Progress<int>(),
                false,
                true));

            return files;
        }

        /// <summary>
        /// Same null-or-zero guard, gating OpenProductionMaterials.
        /// </summary>
        public static bool CanOpenProductionMaterials(int? productionOrderRowId)
        {
            return !productionOrderRowId.IsNullOrZero();
        }

        /// <summary>
        /// First throws if the id does not exist. The window opens maximized, titled with the
        /// document and row code, for example "A100.03" for RowNumber 2.
        /// </summary>
        public static void OpenProductionMaterials(int productionOrderRowId)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Include($"{nameof(ProductionOrderRow.Order)}.{nameof(Order.SalesOrderRows)}").First();

                // For a locked order, this picks the Id of the non-deleted sales order row with
                // the same RowNumber, pairing rows by position; First throws if there is none. An
                // unlocked order passes null.
                var salesOrderId = productionOrderRow.Order.IsLocked ? productionOrderRow.Order.SalesOrderRows.Where(x => x.RowNumber == productionOrderRow.RowNumber && !x.IsDeleted).Select(x => x.Id).First() : (int?)null;

                var orderRowProductionMaterials = new Child(new UserControls.OrderRowProductionMaterials.OrderRowProductionMaterials
                {
                    DataContext = new OrderRowProductionMaterialsViewModel(productionOrderRowId, salesOrderId),
                });
                orderRowProductionMaterials.SizeToContent = SizeToContent.Manual;
                orderRowProductionMaterials.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                orderRowProductionMaterials.WindowState = WindowState.Maximized;
                WindowsManager.OpenWindow(orderRowProductionMaterials, string.Format("{0}.{1:00}", productionOrderRow.Order.DocumentNumber, productionOrderRow.RowNumber + 1));
            }
        }

        public static void ViewAttachments(int productionOrderRowId)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var window = new Child(new OrderRowsAttachments { DataContext = new OrderRowsAttachmentsViewModel(productionOrderRowId) });
                // A fixed 1000 by 500 size with no max/restore button. A null resource title falls
                // back to an empty string.
                window.SetStaticDimensions(1000, 500);
                window.ShowMaxRestoreButton = false;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                window.WindowState = WindowState.Normal;
                WindowsManager.OpenWindow(window, Resources.Attachment_Attachments_Title_Label ?? string.Empty);
            }
        }

        public static void ViewBomAttachments(int productionOrderRowId)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            using (var productionOrderRowModel = new ProductionOrderRowModel(productionOrderRowId, dbContext, new List<string>() { nameof(Database.ProductionOrderRow.Order) }))
            {
                // The attachment list comes from the BomModel of the production row, loaded with
                // its Order included.
                var window = new Child(new BomMaterialsAttachments { DataContext = new BomMaterialsAttachmentsViewModel(productionOrderRowModel.BomModel) });
                window.SetStaticDimensions(1000, 500);
                window.ShowMaxRestoreButton = false;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                window.WindowState = WindowState.Normal;
                WindowsManager.OpenWindow(window, Resources.Entities_ProductionOrderRow_Properties_BomAttachments_Label ?? string.Empty);
            }
        }

        public static void OpenBomShippedRecap(int productId)
        {
            // The second constructor argument is false. The title passed below is the key text
            // exactly as written.
            var window = new Child(new UserControls.BomShippedRecap.BomShippedRecap(productId, false));

            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.Shippeds.Text");
        }

        /// <summary>
        /// When productionOrderRowId has a value it wins, and all three title parts come from
        /// ProductionOrderRows. Otherwise salesOrderRowId is used, and First throws if that id is
        /// null or not found.
        /// </summary>
        public static void ShowProductionOrderRowRecap(int? productionOrderRowId, int? salesOrderRowId)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var view = new Child(new UserControls.OrderRecap.OrderRecap() { DataContext = new OrderRecapViewModel(productionOrderRowId: productionOrderRowId, salesOrderRowId: salesOrderRowId) });
                view.SizeToContent = SizeToContent.Manual;
                view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                view.WindowState = WindowState.Maximized;

                var salesRowNumber = string.Empty;
                var codeRow = string.Empty;
                var row = string.Empty;
                if (productionOrderRowId.HasValue)
                {
                    salesRowNumber = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Select(x => x.Order.DocumentNumber).First();
                    // Each title part is a separate query. Document "A100" with RowNumber 1 gives
                    // codeRow "A100.02", and row reads like "P01 : Bolt".
                    codeRow = salesRowNumber + "." + dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Select(x => x.RowNumber + 1).First().ToString("00");
                    row = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Select(x => x.Product.Code + " : " + x.Product.Description1).First();
                }
                else
                {
                    salesRowNumber = dbContext.SalesOrderRows.Where(x => x.Id == salesOrderRowId).Select(x => x.Order.DocumentNumber).First();
                    codeRow = salesRowNumber + "." + dbContext.SalesOrderRows.Where(x => x.Id == salesOrderRowId).Select(x => x.RowNumber + 1).First().ToString("00");
                    row = dbContext.SalesOrderRows.Where(x => x.Id == salesOrderRowId).Select(x => x.Product.Code + " : " + x.Product.Description1).First();
                }

                // The title joins the recap label, the row code, the product label and the product
                // text, for example "Recap A100.02 - Product P01 : Bolt".
                WindowsManager.OpenWindow(view, App.Resources.GetByKey("OrderRecap.OrderRecap.Title.Label") + " " + codeRow + " - " + App.Resources.GetByKey("Entities.Product.Properties.Product.Label") + " " + row);
            }
        }

        /// <summary>
        /// Unlike the other guards, this one takes a non-nullable id and queries the database on
        /// each call. It is true only when there is a non-deleted pallet for the row whose inbound
        /// transaction row is not suspended.
        /// </summary>
        public static bool CanViewPallets(int productionOrderRowId)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.Pallets.Any(x => !x.IsDeleted && x.ProductionOrderRowId == productionOrderRowId && !x.InboundProductTransactionRow.IsSuspended);
            }
        }

        /// <summary>
        /// Hands the window opening over to ProductionOrderRowPalletsViewModel.OpenWindow.
        /// </summary>
        public static void ViewPallets(int productionOrderRowId)
        {
            ProductionOrderRowPalletsViewModel.OpenWindow(productionOrderRowId);
        }
    }
}
