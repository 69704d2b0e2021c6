/*
 * Drives the quotes list screen: it loads only quotes that have a customer, each with its rows,
 * and exposes commands that open add, edit, bulk-close, BOM and linked-order windows. Export
 * flattens the rows of every loaded quote into one sorted collection for an Excel export dialog.
 * PDF export runs as a chain: _sendEmail awaits _exportPdfLoader, which shows a progress dialog
 * around _exportPdfTemplate; that method finds the "Quote" template and its body file, then
 * _exportPdf renders the quote. A non-empty file path returned up the chain opens a mail window
 * built from that path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Quotes;
using ERP.Core.UserControls.QuotesView;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Meziantou.Framework.Win32;
using Notification.Wpf;
using SAPBusinessObjects.WPF.Viewer;
using TomsToolbox.Essentials;
using Application = System.Windows.Application;

namespace ERP.Core.ViewModels.QuotesView
{
    public class QuotesViewListViewModel : BaseViewListViewModel<QuoteItem>
    {
        /// <summary>
        /// Created on first access of FilterViewModel and given BuildList, the same method the
        /// constructor calls to load the list.
        /// </summary>
        public QuotesViewFilterViewModel _quotesViewFilterViewModel;
        private UserControl _editableListActions;
        private DelegateCommand _bulkQuoteRowsCloseCommand;
        private DelegateCommand _exportPdfCommand;
        private DelegateCommand _openBomCommand;
        private DelegateCommand _openLinkedOrderCommand;
        private List<string> _defaultIncludes;

        public override BaseViewFilterViewModel<QuoteItem> FilterViewModel
        {
            get
            {
                if (_quotesViewFilterViewModel == null)
                {
                    _quotesViewFilterViewModel = new QuotesViewFilterViewModel(BuildList);
                }

                return _quotesViewFilterViewModel;
            }
        }

        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new QuotesViewListActions();
                }

                return _editableListActions;
            }
        }

        public DelegateCommand BulkQuoteRowsCloseCommand
        {
            get
            {
                if (_bulkQuoteRowsCloseCommand == null)
                {
                    // Availability follows the edit permission, so users who cannot edit cannot
                    // open the bulk window.
                    _bulkQuoteRowsCloseCommand = new DelegateCommand(param => BulkQuoteRowsClose(), param => CanBulkQuoteRowsClose());
                }

                return _bulkQuoteRowsCloseCommand;
            }
        }

        public DelegateCommand ExportPdfCommand
        {
            get
            {
                if (_exportPdfCommand == null)
                {
                    // A parameter that is not a QuoteItem becomes null, which ExportPdf ignores.
                    _exportPdfCommand = new DelegateCommand(param => ExportPdf(param as QuoteItem), param => CanExportPdf());
                }

                return _exportPdfCommand;
            }
        }

        public DelegateCommand OpenBomCommand
        {
            get
            {
                if (_openBomCommand == null)
                {
                    _openBomCommand = new DelegateCommand(param => OpenBom(param as QuoteRowItem));
                }

                return _openBomCommand;
            }
        }

        public DelegateCommand OpenLinkedOrderCommand
        {
            get
            {
                if (_openLinkedOrderCommand == null)
                {
                    _openLinkedOrderCommand = new DelegateCommand(param => OpenLinkedOrder(param as QuoteRowItem));
                }

                return _openLinkedOrderCommand;
            }
        }

        public void OpenBom(QuoteRowItem param)
        {
            // Null and zero both mean the row has no BOM, so no window opens; the check also makes
            // the following .Value read safe.
            if (!param.BomId.IsNullOrZero())
            {
                BomsViewListViewModel.OpenEditWindow(param.BomId.Value, (Action)null, (CancelEventHandler)null);
            }
        }

        public void OpenLinkedOrder(QuoteRowItem param)
        {
            // Same rule as OpenBom: a null or zero linked order id opens nothing.
            if (!param.LinkedOrderId.IsNullOrZero())
            {
                OrderRowsViewListViewModel.OpenEditWindow(param.LinkedOrderId.Value, null, null);
            }
        }

        public bool CanBulkQuoteRowsClose() => CanEditPermission;

        public void BulkQuoteRowsClose()
        {
            // The window is sized from the screen work area, e.g. a 1920 by 1040 work area gives
            // 960 by 936.
            DynaWindow bulkEditWindow = new Child(new QuoteRowsBulkEdit
            {
                DataContext = new QuoteRowsBulkEditViewModel()
            })
            {
                WindowState = WindowState.Normal,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                SizeToContent = SizeToContent.Manual,
                Width = SystemParameters.WorkArea.Width * 0.5,
                Height = SystemParameters.WorkArea.Height * 0.9
            };
            WindowsManager.OpenWindow(bulkEditWindow, "Entities.QuoteRows.Actions.BulkQuoteRowsEdit.Label");
        }

        /// <summary>
        /// Returns true when no sensitive menu entry exists for the quotes list or when that entry
        /// allows adding; otherwise it raises an error notification and returns false.
        /// </summary>
        public static bool CheckCanAdd()
        {
            using (new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                SensibleUserMenuItem sensibleUserMenuItem = SensibleMenuItemHelper.GetSensibleUserMenuItem(new List<string>
                {
                    "ERP.Core.UserControls.QuotesView.QuotesViewList"
                });
                if (sensibleUserMenuItem == null || sensibleUserMenuItem.CanAdd)
                {
                    return true;
                }

                NotificationAlertManager.Send(Core.Properties.Resources.Default_Messages_Warning_Label, Core.Properties.Resources.ApplicationFunctionalities_Action_CannotExecute_Text, NotificationType.Error);
                return false;
            }
        }

        public override void Add(object param)
        {
            WindowsManager.OpenWindow(GetAddWindow(), "Quotes.QuoteAdd.Title.Label");
        }

        public static DynaWindow GetAddWindow(Quote quote = null)
        {
            // A null quote is replaced by a new Quote, so the add window always starts from a
            // model.
            DynaWindow addWindow = new AddWindow(new ERP.Core.UserControls.Quotes.QuoteAdd(null, new QuoteModel(quote ?? new Quote())))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            return addWindow;
        }

        public override void Edit(QuoteItem viewItem)
        {
            // RefreshItem(viewItem) is handed to OpenWindow as the callback, so only the edited
            // row is reloaded rather than the whole list.
            WindowsManager.OpenWindow(GetEditWindow(viewItem.Id), "Quotes.QuoteEdit.Title.Label", () => RefreshItem(viewItem));
        }

        public static DynaWindow GetEditWindow(int quoteId, List<QuoteRow> quoteRows = null)
        {
            DynaWindow editWindow = new EditWindow(new ERP.Core.UserControls.Quotes.QuoteEdit((QuotesEditableListViewModel)null, quoteId, quoteRows))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            return editWindow;
        }

        public override List<string> DefaultIncludes
        {
            get
            {
                if (_defaultIncludes == null)
                {
                    // Including the row items lets Export and the row commands read rows straight
                    // from each loaded quote.
                    _defaultIncludes = new List<string> { "QuoteRowItems" };
                }

                return _defaultIncludes;
            }
        }

        public QuotesViewListViewModel()
        {
            // The where expression is added before BuildList, so even the first load excludes
            // quotes whose customer id is null or zero.
            DefaultWhereExpressions.Add(entity => entity.CustomerId != null && entity.CustomerId != 0);
            BuildList();
        }

        public override void Export()
        {
            // Rows are sorted newest document date first, then by document number and id
            // descending; since the sort is stable, rows of one quote keep the order SelectMany
            // produced.
            List<QuoteRowItem> quotesViewItemsCollection = ItemsCollection.SelectMany(x => x.QuoteRowItems).OrderByDescending(x => x.QuoteItem.DocumentDate).ThenByDescending(x => x.QuoteItem.DocumentNumber).ThenByDescending(x => x.QuoteItem.Id).ToList();
            // PageLimit is set to the total row count, so the export page holds every row.
            QuotesViewExportViewModel viewExport = new QuotesViewExportViewModel(new ObservableCollection<QuoteRowItem>(quotesViewItemsCollection))
            {
                PageLimit = ItemsCollection.SelectMany(x => x.QuoteRowItems).Count()
            };
            BaseViewExportWindow exportWindow = new BaseViewExportWindow(viewExport);
            WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
        }

        public bool CanExportPdf()
        {
            return true;
        }

        public void ExportPdf(QuoteItem viewItem)
        {
            // A null item, such as a non-QuoteItem command parameter, ends here without showing
            // any dialog.
            if (viewItem == null)
            {
                return;
            }

            MetroWindow window = Application.Current.MainWindow as MetroWindow;
            // The returned task is not awaited, so the command returns while the progress dialog
            // and export continue.
            _sendEmail(viewItem.Id, window);
        }

        public static async Task _sendEmail(int quoteId, MetroWindow metroWindow, bool shouldPrintQuality = false)
        {
            string generatedFilePath = await _exportPdfLoader(quoteId, metroWindow, shouldPrintQuality);
            // An empty path means no template was found, its body file is missing, or the exporter
            // produced nothing; no mail window opens then.
            if (generatedFilePath == string.Empty)
            {
                return;
            }

            using (ErpDatabaseContainer container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws if no quote with this id exists.
                Quote quote = container.Quotes.Where(x => x.Id == quoteId).First();
                using (QuoteModel model = new QuoteModel(quote))
                using (EmailModel email = model.BuildEmail(generatedFilePath))
                {
                    WindowsManager.OpenWindowDialog(new MailWindow(email), metroWindow, Core.Properties.Resources.Emails_EmailSend_Title_Label);
                }
            }
        }

        private static async Task<string> _exportPdfLoader(int quoteId, MetroWindow window, bool shouldPrintQuality)
        {
            // The dialog has no title or text and is set indeterminate, since the export reports
            // no progress.
            ProgressDialogController loader = await DialogManager.ShowProgressAsync(window, string.Empty, string.Empty);
            loader.SetIndeterminate();

            string generatedFilePath;
            // The finally block closes the progress dialog even when the export throws; the
            // exception then passes on to _sendEmail.
            try
            {
                generatedFilePath = await _exportPdfTemplate(quoteId, window, shouldPrintQuality);
            }
            finally
            {
                await loader.CloseAsync();
            }

            return generatedFilePath;
        }

        private static async Task<string> _exportPdfTemplate(int quoteId, MetroWindow window, bool shouldPrintQuality)
        {
            string result = string.Empty;
            PdfTemplate pdfTemplate = null;
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading lets the template and quote models reach related data through this
                // context, which stays open until _exportPdf completes.
                dbContext.Configuration.LazyLoadingEnabled = true;
                pdfTemplate = dbContext.PdfTemplates.Include(x => x.TypeIdComboBoxItem).Where(x => x.TypeIdComboBoxItem.Name == "Quote" && !x.IsDeleted).FirstOrDefault();
                // Both the database template and the Body.xml file under the client's Quote\Model
                // template folder are required; if either is missing, an empty path is returned.
                if (pdfTemplate == null || !ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + "\\Quote\\Model\\Body.xml"))
                {
                    return string.Empty;
                }

                using (PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(pdfTemplate))
                {
                    // The quote is read through the same context, so its related data loads lazily
                    // while the PDF is rendered.
                    result = await _exportPdf(quoteId, dbContext, pdfTemplateModel, shouldPrintQuality);
                }
            }

            return result;
        }

        private static async Task<string> _exportPdf(int quoteId, ErpDatabaseContainer dbContext, PdfTemplateModel pdfTemplateModel, bool shouldPrintQuality)
        {
            string result = string.Empty;
            Quote quote = dbContext.Quotes.Where(x => x.Id == quoteId).First();
            using (QuoteModel quoteModel = new QuoteModel(quote))
            {
                // The flag comes from _sendEmail, where it defaults to false.
                quoteModel.ShouldPrintQuality = shouldPrintQuality;

                PdfExporter<Quote> pdfExporter = new PdfExporter<Quote>
                {
                    DataSource = quoteModel
                };
                // The result is the path that _sendEmail checks for emptiness before building the
                // email.
                result = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, null, null, null);
            }

            return result;
        }
    }
}
