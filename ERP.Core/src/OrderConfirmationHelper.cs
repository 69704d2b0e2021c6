/*
 * Exports an order confirmation PDF, attaches it to the order when it can, and builds a
 * confirmation email. The public export either loads an OrderModel from an id or takes one
 * directly. It asks the user which document kind to print, picks a PdfTemplate whose type name
 * matches that choice, and runs the private export behind a progress dialog. The private export
 * loads the order's visible rows and assigns a confirmation number unless the template is the
 * internal one. It then writes the PDF and links it as an attachment when an attachment type with
 * the template's name exists, saving through the caller's context.
 */
namespace ERP.Core
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading.Tasks;
    using LinqKit;
    using ViewModels.Dialogs;
    using MahApps.Metro.Controls;
    using MahApps.Metro.Controls.Dialogs;
    using Models;
    using Properties;
    using UserControls.ApplicationFunctionalities;
    using UserControls.ApplicationFunctionalities.Templates.Windows;
    using Database;
    using Domain;
    using Domain.Components.Exporter;
    using Domain.Components.Exporter.FormatExporter;
    using System.Windows;

    using ZetaLongPaths;

    public static class OrderConfirmationHelper
    {
        public static async Task<(string GeneratedFile, string Name)> ExportOrderConfirmationPDF(int orderId, DynaWindow window, ErpDatabaseContainer dbContext)
        {
            // The using block encloses the await, so the OrderModel is disposed only after the
            // export has finished, and the caller receives just the path and name tuple.
            using (var orderModel = new OrderModel(orderId, dbContext))
            {
                var generatedFile = await ExportOrderConfirmationPDF(orderModel, window, dbContext);
                return generatedFile;
            }
        }

        public static async Task<(string GeneratedFile, string Name)> ExportOrderConfirmationPDF(OrderModel orderModel, DynaWindow window, ErpDatabaseContainer dbContext)
        {
            PdfTemplate pdfTemplate = null;
            var promptResult = await DialogsManager.PromptPrintOrderConfirmationOrOrderProForma(window);
            // Abort returns two empty strings, the same value the catch block returns, so an empty
            // path stands for both cancellation and failure.
            if (promptResult == PrintResultType.Abort)
                return (string.Empty, string.Empty);

            using (var pdfTemplateModel = new PdfTemplateModel())
            {
                if (promptResult == PrintResultType.Normal)
                {
                    // For a normal print, the sheets template is used only when Body.xml exists
                    // under the client's OrderConfirmationSheets\Model folder; otherwise the plain
                    // OrderConfirmation type is used. FirstOrDefault leaves pdfTemplate null if no
                    // template of that type exists.
                    if (ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientPdfTemplatesPath() + "\\OrderConfirmationSheets\\Model\\Body.xml"))
                        pdfTemplate = pdfTemplateModel.GetEntities(x => x.TypeIdComboBoxItem.Name == "OrderConfirmationSheets", new List<string> { "TypeIdComboBoxItem" }).FirstOrDefault();
                    else
                        pdfTemplate = pdfTemplateModel.GetEntities(x => x.TypeIdComboBoxItem.Name == "OrderConfirmation", new List<string> { "TypeIdComboBoxItem" }).FirstOrDefault();
                }
                // These checks are separate ifs, but promptResult holds one value, so at most one
                // branch assigns a template.
                if (promptResult == PrintResultType.OrderConfirmationInternal)
                    pdfTemplate = pdfTemplateModel.GetEntities(x => x.TypeIdComboBoxItem.Name == "OrderConfirmationInternal", new List<string> { "TypeIdComboBoxItem" }).FirstOrDefault();
                if (promptResult == PrintResultType.ProForma)
                    pdfTemplate = pdfTemplateModel.GetEntities(x => x.TypeIdComboBoxItem.Name == "OrderProFormaInvoice", new List<string> { "TypeIdComboBoxItem" }).FirstOrDefault();
            }

            // The indeterminate dialog is closed on both the success path and the catch path. Any
            // exception thrown inside the try is swallowed and turned into the empty tuple.
            var loader = await window.ShowProgressAsync(string.Empty, string.Empty);
            loader.SetIndeterminate();
            var pdfTemplateModel1 = new PdfTemplateModel(pdfTemplate);
            try
            {
                var toReturn = await _exportOrderConfirmationPDF(orderModel, window, pdfTemplateModel1, dbContext);
                await loader.CloseAsync();
                return toReturn;
            }
            catch(Exception)
            {
                await loader.CloseAsync();
                return (string.Empty, string.Empty);
            }
        }

        private static async Task<(string GeneratedPath, string Name)> _exportOrderConfirmationPDF(OrderModel orderModel, DynaWindow window, PdfTemplateModel pdfTemplateModel, ErpDatabaseContainer dbContext)
        {   
            // Only rows of this order that are not deleted and are visible in the confirmation are
            // loaded, sorted by RowNumber. The includes bring their customer, product, delivery
            // and pricing relations in the same query. ToList runs the query before each row is
            // wrapped in a SalesOrderRowModel.
            orderModel.ConfirmationSalesOrderRowModels = new ObservableCollection<SalesOrderRowModel>(dbContext.SalesOrderRows
                .Include("Order.Customer.City.Province")
                .Include(nameof(SalesOrderRow.Charges))
                .Include(nameof(SalesOrderRow.Deliveries))
                .Include("Product.MainMeasureUnit")
                .Include("Product.ProductGroup")
                .Include("Product.AlternativeMeasureUnit")
                .Include("Order.Customer.Bank")
                .Include("Order.Customer.SalesAgent")
                .Include("Order.Customer.Commercial")
                .Include("Order.Customer.Commercial2")
                .Include("Order.Customer.CustomerPalletizations")
                .Include(nameof(SalesOrderRow.SalesAgent))
                .Include(nameof(SalesOrderRow.PaymentMethod))
                .Include(nameof(SalesOrderRow.Product))
                .Include(nameof(SalesOrderRow.Declaration))
                .Include(nameof(SalesOrderRow.Certification))
                .Include(nameof(SalesOrderRow.CarriageType))
                .Include(nameof(SalesOrderRow.MeasureUnit))
                .Include(nameof(SalesOrderRow.Vat))
                .Include(nameof(SalesOrderRow.Charges))
                .Include(nameof(SalesOrderRow.Deadline))
                .Include("Deliveries.Destination.City.Province")
                .Include(nameof(SalesOrderRow.Deadline))
                .Where(x => !x.IsDeleted && x.SalesOrderId == orderModel.Entity.Id && x.IsVisibleInOrderConfirmation)
                .OrderBy(x => x.RowNumber)
                .ToList()
                .Select(x => new SalesOrderRowModel(x))
            );

            // Any template type other than OrderConfirmationInternal gets a confirmation number
            // before the export runs, so the data source already carries it when the PDF is
            // generated.
            if (pdfTemplateModel.Entity.TypeIdComboBoxItem.Name != "OrderConfirmationInternal")
                await SetConfirmationNumber(dbContext, orderModel);

            var toRet = new PdfExporter<Order>
            {
                DataSource = orderModel
            };

            // The attachment type is matched on the template type's name. For example, a ProForma
            // choice looks for an attachment type named OrderProFormaInvoice. It is read without
            // tracking because only its Id and AbsoluteBasePath are used.
            var attType = dbContext.AttachmentTypes.Where(x => x.Name == pdfTemplateModel.Entity.TypeIdComboBoxItem.Name).AsNoTracking().FirstOrDefault();

            var generatedFilePath = await Exporter.ExportTask(toRet, pdfTemplateModel, attType?.AbsoluteBasePath, null, new Progress<int>(), false, true);
            // With no matching attachment type, the PDF is still returned. A message naming the
            // missing type is queued on the window through the UI dispatcher, and nothing is
            // attached or saved.
            if(attType == null)
            {
                await Application.Current.Dispatcher.BeginInvoke(new Action(()=>
                {
                window.Enqueue(string.Format(Properties.Resources.Attachments_MissingAttachmentTypeCreateAttachmentType_Text, pdfTemplateModel.Entity.TypeIdComboBoxItem.Name));
                }));
                return (generatedFilePath, pdfTemplateModel.Entity.TypeIdComboBoxItem.Name);
            }

            var att = AttachmentModel.Build(generatedFilePath, attType.Id);

            // SaveChanges on the shared context persists the new attachment along with any other
            // pending changes that context is tracking.
            orderModel.AddAttachment(dbContext, att);
            dbContext.SaveChanges();
            return (generatedFilePath, pdfTemplateModel.Entity.TypeIdComboBoxItem.Name);
        }

        /// <summary>
        /// Marked async but contains no await, so it runs synchronously and returns an already
        /// completed task.
        /// </summary>
        public static async Task SetConfirmationNumber(ErpDatabaseContainer dbContext, OrderModel orderModel)
        {
            // A number is assigned only once. An order that already has a ConfirmationNumber keeps
            // it and its print date, so reprinting does not draw a new code from the counter.
            if (string.IsNullOrEmpty(orderModel.Entity.ConfirmationNumber))
            {
                // First throws if the order's table has no TableField named ConfirmationNumber.
                // That field's id, the table id and an empty string select the counter that
                // supplies the next code.
                var orderTableField = dbContext.TableFields.First(
                    x => x.Name == nameof(orderModel.Entity.ConfirmationNumber) &&
                    x.TableId == orderModel.Table.Id);
                orderModel.Entity.ConfirmationNumber = ViewModels.CountersViewModel.GetCounter(orderModel.Table.Id, orderTableField.Id, "", dbContext).GetNextAvailableCode();
                orderModel.Entity.ConfirmationPrintDateTime = DateTime.Now;
                orderModel.Entity.IsConfirmationPrinted = true;
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Returns null for any model other than OrderModel or DynaSheetsOrderModel. Like
        /// SetConfirmationNumber, it has no await and completes synchronously.
        /// </summary>
        public static async Task<EmailModel> BuildConfirmationEmail(object entityModel, string attachmentPath, string type)
        {
            // Opens its own context on the selected connection string rather than taking one from
            // the caller, and disposes it before returning.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (entityModel is OrderModel orderModel)
                {
                    // Deleted deliveries are filtered out in memory after being included, so the
                    // email gets the ids of live deliveries on visible, non-deleted rows only.
                    var salesOrderRows = dbContext.SalesOrderRows.Include(nameof(SalesOrderRow.Deliveries)).Where(x => !x.IsDeleted && x.SalesOrderId == orderModel.Entity.Id && x.IsVisibleInOrderConfirmation).OrderBy(x => x.RowNumber).ToList();
                    var deliveryIds = salesOrderRows.SelectMany(x => x.Deliveries).Where(x => !x.IsDeleted).Select(x => x.Id).ToList();
                    return orderModel.BuildEmail(attachmentPath, type, deliveryIds);
                }
                else if (entityModel is DynaSheetsOrderModel dynaSheetsOrderModel)
                {
                    // Same query and filtering as the OrderModel branch, applied to the sheets
                    // order's id.
                    var salesOrderRows = dbContext.SalesOrderRows.Include(nameof(SalesOrderRow.Deliveries)).Where(x => !x.IsDeleted && x.SalesOrderId == dynaSheetsOrderModel.Entity.Id && x.IsVisibleInOrderConfirmation).OrderBy(x => x.RowNumber).ToList();
                    var deliveryIds = salesOrderRows.SelectMany(x => x.Deliveries).Where(x => !x.IsDeleted).Select(x => x.Id).ToList();
                    return dynaSheetsOrderModel.BuildEmail(attachmentPath, type, deliveryIds);
                }
                else
                    return null;
            }
        }
    }
}
