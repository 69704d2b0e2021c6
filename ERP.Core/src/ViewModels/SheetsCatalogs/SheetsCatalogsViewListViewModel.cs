/*
 * Backs the sheets catalog list screen: the base list type loads the rows, and this class adds the
 * add, edit, undock, export, print, e-mail, recalculate and import actions on top. The filter view
 * model is created on first use and gets BuildList as a callback. Each command is built once on
 * first read and forwards to a method here, with a can-execute check that often depends only on
 * whether a Crystal template exists. Recalculate, the export windows and the Crystal exporter all
 * receive ids from _getSourceListIds, which rebuilds the current filter against ViewsDbContext.
 * Print and send-to-customer share _export, which renders one catalog to a file on a worker thread
 * and returns its path.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SheetsCatalogs;
using ERP.Core.UserControls.SheetsCatalogsView;
using ERP.Core.ViewModel.SheetsCatalogs;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using LinqKit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SheetsCatalogs
{
    /// <summary>
    /// List view model whose rows are SheetsCatalogItem view records; DbContext, ViewsDbContext,
    /// Window, ItemsCollection, BuildList and the permission flags used below come from the generic
    /// base.
    /// </summary>
    public class SheetsCatalogsViewListViewModel : BaseViewListViewModel<SheetsCatalogItem>
    {
        #region Variables

        #region Views
        /// <summary>
        /// Backing field for EditableListActions; stays null until the getter first runs.
        /// </summary>
        private UserControl _editableListActions;
        #endregion Views

        #region ViewModels
        /// <summary>
        /// Backing field for FilterViewModel, filled only on first read of that property, so
        /// reading this field directly before then gives null.
        /// </summary>
        public SheetsCatalogsViewFilterViewModel _SheetsCatalogsViewFilterViewModel;
        #endregion ViewModels

        #region Lists
        /// <summary>
        /// Cached include paths, built once by the DefaultIncludes getter.
        /// </summary>
        private List<string> _defaultIncludes;
        #endregion Lists

        #region Commands
        /// <summary>
        /// Backing fields for the commands below; each is created on the first read of its property
        /// and then reused.
        /// </summary>
        private Interfaces.DelegateCommand _sendToCustomerCommand;
        private Interfaces.DelegateCommand _openCatalogsRecalculatorCommand;
        private Interfaces.DelegateCommand _openExportWindowCommand;
        private Interfaces.DelegateCommand _printCommand;
        private Interfaces.DelegateCommand _openExportCrystalWindowCommand;
        private Interfaces.DelegateCommand _openImportWindowCommand;
        #endregion Commands

        #endregion Variables

        #region Properties

        #region Views
        /// <summary>
        /// If this is set to null, the next read creates a fresh SheetsCatalogsEditableListActions
        /// instead of returning null.
        /// </summary>
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new SheetsCatalogsEditableListActions();
                }
                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }
        #endregion Views

        #region ViewModels
        /// <summary>
        /// Read-only, unlike EditableListActions; BuildList is passed as a method-group delegate so
        /// the filter can trigger a reload of this list.
        /// </summary>
        public override BaseViewFilterViewModel<SheetsCatalogItem> FilterViewModel
        {
            get
            {
                if (_SheetsCatalogsViewFilterViewModel == null)
                {
                    _SheetsCatalogsViewFilterViewModel = new SheetsCatalogsViewFilterViewModel(BuildList);
                }
                return _SheetsCatalogsViewFilterViewModel;
            }
        }
        #endregion ViewModels

        #region Lists
        /// <summary>
        /// Asks for catalog rows together with their format items; Export walks these same two
        /// levels through SheetsCatalogRowItems and SheetsCatalogRowFormatItems.
        /// </summary>
        public override List<string> DefaultIncludes
        {
            get
            {
                if (_defaultIncludes == null)
                {
                    _defaultIncludes = new List<string>
                    {
                        "SheetsCatalogRowItems.SheetsCatalogRowFormatItems"
                    };
                }
                return _defaultIncludes;
            }
        }
        #endregion Lists

        #region Commands
        public Interfaces.DelegateCommand SendToCustomerCommand
        {
            get
            {
                if (_sendToCustomerCommand == null)
                {
                    // The async lambda contains no await, and SendToCustomer is async void, so the
                    // command returns at once while the export and e-mail continue. Can-execute
                    // reuses CanPrint, so sending is enabled only when the Crystal viewer template
                    // exists.
                    _sendToCustomerCommand = new Interfaces.DelegateCommand(async param =>
                    {
                        SendToCustomer(param as SheetsCatalogItem);
                    }, (param =>
                    {
                        return CanPrint(param as SheetsCatalogItem);
                    }));
                }

                return _sendToCustomerCommand;
            }
        }
        public Interfaces.DelegateCommand OpenCatalogsRecalculatorCommand
        {
            get
            {
                if (_openCatalogsRecalculatorCommand == null)
                {
                    // Always executable, since CanOpenCatalogsRecalculator returns true
                    // unconditionally.
                    _openCatalogsRecalculatorCommand = new Interfaces.DelegateCommand(param =>
                    {
                        OpenCatalogsRecalculator();
                    }, param =>
                    {
                        return CanOpenCatalogsRecalculator();
                    });
                }
                return _openCatalogsRecalculatorCommand;
            }
            set
            {
                _openCatalogsRecalculatorCommand = value;
                NotifyPropertyChanged(nameof(OpenCatalogsRecalculatorCommand));
            }
        }
        public Interfaces.DelegateCommand OpenExportWindowCommand
        {
            get
            {
                if (_openExportWindowCommand == null)
                {
                    // Enabled only when CanExportCrystal is false, so at any one check exactly one
                    // of this command and OpenExportCrystalWindowCommand is available.
                    _openExportWindowCommand = new Interfaces.DelegateCommand(param =>
                    {
                        OpenExportWindow();
                    }, param =>
                    {
                        return CanExportPdf();
                    });
                }

                return _openExportWindowCommand;
            }
        }
        public Interfaces.DelegateCommand PrintCommand
        {
            get
            {
                if (_printCommand == null)
                {
                    // A parameter that is not a SheetsCatalogItem becomes null; Print then returns
                    // without doing anything.
                    _printCommand = new Interfaces.DelegateCommand(param =>
                    {
                        Print(param as SheetsCatalogItem);
                    }, param =>
                    {
                        return CanPrint(param as SheetsCatalogItem);
                    });
                }
                return _printCommand;
            }
        }
        public Interfaces.DelegateCommand OpenExportCrystalWindowCommand
        {
            get
            {
                if (_openExportCrystalWindowCommand == null)
                {
                    _openExportCrystalWindowCommand = new Interfaces.DelegateCommand(param =>
                    {
                        OpenExportCrystalWindow();
                    }, param =>
                    {
                        return CanExportCrystal();
                    });
                }
                return _openExportCrystalWindowCommand;
            }
        }
        public Interfaces.DelegateCommand OpenImportWindowCommand
        {
            get
            {
                if (_openImportWindowCommand == null)
                {
                    // Enabled only for users who pass the base CanAddPermission check.
                    _openImportWindowCommand = new Interfaces.DelegateCommand(param =>
                    {
                        OpenImportWindow();
                    }, param =>
                    {
                        return CanOpenImportWindow();
                    });
                }
                return _openImportWindowCommand;
            }
        }
        #endregion Commands

        #endregion Properties

        #region Constructor
        /// <summary>
        /// The list is filled immediately, so the view shows rows without waiting for a filter
        /// change.
        /// </summary>
        public SheetsCatalogsViewListViewModel() : base()
        {
            BuildList();
        }
        #endregion Constructor

        #region Methods

        #region DynaCommands

        public override void Add(object param)
        {
            // Starts from a brand-new, unsaved SheetsCatalog entity; onClosing decides what
            // happens to it if the window is closed without saving.
            AddWindow win = new AddWindow(new SheetsCatalogAdd(null, new Models.SheetsCatalogModel(new SheetsCatalog())), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(win, "SheetsCatalogs.SheetsCatalogAdd.Title.Label", onClosing);
        }

        /// <summary>
        /// Lets the close go through when the entity id is null or zero or the model reports it
        /// saved. Otherwise e.Cancel is set before the first await, so it applies to this close
        /// while the yes/no prompt is still open. On yes, the add is cancelled, the entity is
        /// deleted through DbContext and the window closes; on no, or if the dialog is dismissed,
        /// the window stays open.
        /// </summary>
        public async void onClosing(object sender, CancelEventArgs e)
        {
            AddWindow window = sender as AddWindow;
            SheetsCatalogAddViewModel model = window.DataContext as SheetsCatalogAddViewModel;
            if (Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(model.Model.Entity.Id) || model.IsSaved)
            {
                return;
            }

            e.Cancel = true;
            MahApps.Metro.Controls.Dialogs.MetroDialogSettings metroDialogSettings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };
            MahApps.Metro.Controls.Dialogs.MessageDialogResult result = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), "", MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
            switch (result)
            {
                case MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative:
                    // CancelAsync is not awaited, so the delete below runs without waiting for it
                    // to finish.
                    model.CancelAsync();
                    model.Model.Delete(DbContext);
                    // Detached first so that the Close call below does not run this handler again
                    // and show the prompt a second time for the same entity.
                    window.Closing -= onClosing;
                    window.Close();
                    return;
            }
        }

        /// <summary>
        /// Opens the editor by item.Id only, and no closing handler is attached, unlike Add.
        /// </summary>
        public override async void Edit(SheetsCatalogItem item)
        {
            WindowsManager.OpenWindow(new EditWindow(new SheetsCatalogEdit(null, item.Id), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "SheetsCatalogs.SheetsCatalogEdit.Title.Label");
        }

        public override void Export()
        {
            // Builds one export row per catalog row, with a null format, from ItemsCollection,
            // meaning the rows currently loaded rather than a fresh query.
            var items = ItemsCollection.SelectMany(x => x.SheetsCatalogRowItems.Select(y => new SheetsCatalogExportItem(x, y, null))).ToList();

            // Iterates over a copy because AddRange changes items during the loop, and enumerating
            // the list itself would throw. For each format item of a row, an extra export row
            // carrying that format is appended.
            foreach (var sheetsCatalogRowExportItem in items.ToList())
            {
                if (sheetsCatalogRowExportItem.SheetsCatalogRowItem.SheetsCatalogRowFormatItems.Any())
                {
                    items.AddRange(sheetsCatalogRowExportItem.SheetsCatalogRowItem.SheetsCatalogRowFormatItems.Select(x => new SheetsCatalogExportItem(sheetsCatalogRowExportItem.SheetsCatalogItem, sheetsCatalogRowExportItem.SheetsCatalogRowItem, x)));
                }
            }

            // Sorts by catalog id, quality code and quantity; the last key sorts false before
            // true, so format rows come before their plain row. Example: catalog 5 with row Q1,
            // quantity 10 and two formats gives three entries, both format rows first and the row
            // with a null format last. The stable sort keeps the two formats in their original
            // order.
            var itemsOrdered = items.OrderBy(x => x.SheetsCatalogItem.Id).ThenBy(x => x.SheetsCatalogRowItem.QualityCode).ThenBy(x => x.SheetsCatalogRowItem.Quantity).ThenBy(x => x.SheetsCatalogRowFormatItem == null).ToList();
            var model = new SheetsCatalogsViewExportViewModel(new System.Collections.ObjectModel.ObservableCollection<SheetsCatalogExportItem>(itemsOrdered));
            DynaExportWindow win = new DynaExportWindow(model);
            WindowsManager.OpenWindowDialog(win, Window, "EXPORT EXCEL");
        }

        public override void Undock(object param)
        {
            // Hosts a new, separate SheetsCatalogsViewList control in its own child window; the
            // title argument is a resource key.
            var win = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new SheetsCatalogsViewList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            var windowTitle = "Views.MainWindow.Menu.Items.SheetsCatalogs.Text";
            WindowsManager.OpenWindow(win, windowTitle);
        }

        public bool CanOpenCatalogsRecalculator()
        {
            return true;
        }

        public void OpenCatalogsRecalculator()
        {
            // The recalculator receives the ids matching the current filter, and the close
            // callback rebuilds this list so recalculated values appear.
            var win = new Child(new SheetsCatalogsRecalculator(_getSourceListIds(), DbContext));
            win.SetStaticDimensions(1000, 800);
            WindowsManager.OpenWindow(win, "Views.MainWindow.Menu.Items.SheetsCatalogsRecalc.Text", () =>
            {
                BuildList();
            });
        }

        /// <summary>
        /// Simply the inverse of CanExportCrystal.
        /// </summary>
        public bool CanExportPdf()
        {
            return !CanExportCrystal();
        }

        public bool CanExportCrystal()
        {
            // First checks for the client-specific .rpt file under the client Crystal templates
            // path; ZetaLongPaths does the file check.
            if (ZetaLongPaths.ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\SheetsCatalogs\SheetsCatalogsCrystal.rpt"))
            {
                return true;
            }
            if (SheetsCatalogCrystalViewerViewModel.TemplateExists)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// When the viewer template exists, opens the exporter from the SheetsCatalogsView
        /// namespace, maximized and without DbContext. Otherwise it uses the same-named exporter
        /// from the SheetsCatalogs namespace with DbContext in a fixed 500 x 600 window, which is
        /// why both types are fully qualified.
        /// </summary>
        public async void OpenExportCrystalWindow()
        {
            var ids = _getSourceListIds();
            if (SheetsCatalogCrystalViewerViewModel.TemplateExists)
            {
                var win = new Child(new UserControls.SheetsCatalogsView.SheetsCatalogCrystalExporter(ids))
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowState = WindowState.Maximized
                };
                WindowsManager.OpenWindowDialog(win, Window, "Entities.SheetsCatalogs.ExportWindow.Label");
                return;
            }
            var win2 = new Child(new UserControls.SheetsCatalogs.SheetsCatalogCrystalExporter(ids, DbContext));
            win2.SetStaticDimensions(500, 600);
            WindowsManager.OpenWindowDialog(win2, Window, "Entities.SheetsCatalogs.ExportWindow.Label");
        }

        /// <summary>
        /// The item argument is ignored; the result depends only on the viewer template, and null
        /// items are handled later in Print.
        /// </summary>
        public bool CanPrint(SheetsCatalogItem sheetsCatalogItem)
        {
            if (SheetsCatalogCrystalViewerViewModel.TemplateExists)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hands the exported file path to Process.Start, so the operating system opens it with its
        /// associated program; an empty path means the export failed and nothing is shown.
        /// </summary>
        public async void Print(SheetsCatalogItem sheetsCatalogItem)
        {
            if (sheetsCatalogItem == null)
            {
                return;
            }

            var filePath = await _export(sheetsCatalogItem);
            if (!string.IsNullOrEmpty(filePath))
            {
                Process.Start(filePath);
            }
        }

        /// <summary>
        /// Runs the render on the thread pool so the UI thread is not blocked. A null item returns
        /// null, while any exception or empty path returns an empty string, and callers treat both
        /// the same through IsNullOrEmpty. The viewer is disposed once the path has been obtained.
        /// </summary>
        public async Task<string> _export(SheetsCatalogItem sheetsCatalogItem)
        {
            if (sheetsCatalogItem == null)
            {
                return null;
            }
            string result = await Task.Run(() =>
            {
                try
                {
                    using (var viewModel = new SheetsCatalogCrystalViewerViewModel(sheetsCatalogItem.Id))
                    {
                        var fileName = ViewSheetsCatalogItems.SheetsCatalogCrystalExporterViewModel.GetFileName(sheetsCatalogItem);
                        var filePath = viewModel.GetFilePath(fileName);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            return filePath;
                        }
                    }
                }
                catch (Exception)
                {
                }
                return string.Empty;
            });
            return result;
        }

        public async void OpenExportWindow()
        {
            var salesCatalogIds = _getSourceListIds();
            // Loads full SheetsCatalog entities for the filtered ids, not the view rows, skipping
            // deleted ones and eager-loading customer, price unit, row qualities and row formats
            // with their parent row. ToList comes before Select so the SheetsCatalogModel wrappers
            // are built in memory instead of in the query.
            var list = DbContext.SheetsCatalogs.Where(x => salesCatalogIds.Contains(x.Id) && !x.IsDeleted).Include(x => x.Customer).Include(x => x.PriceMeasureUnit).Include(x => x.SheetsCatalogRows.Select(z => z.Quality)).Include("SheetsCatalogRows.SheetsCatalogRowFormats.SheetsCatalogRow").ToList().Select(x => new Models.SheetsCatalogModel(x)).ToList();
            var win = new Child(new SheetsCatalogExporter(list, DbContext));
            win.SetStaticDimensions(500, 600);
            WindowsManager.OpenWindowDialog(win, Window, "Entities.SheetsCatalogs.ExportWindow.Label");
        }

        /// <summary>
        /// Starts from an always-true predicate and ANDs each default expression and then each
        /// filter expression with LinqKit, so with no expressions it returns every id in the view.
        /// Example: one default d and filters f1 and f2 give true AND d AND f1 AND f2. It queries
        /// ViewsDbContext directly instead of reading ItemsCollection.
        /// </summary>
        private List<int> _getSourceListIds()
        {
            System.Linq.Expressions.Expression<Func<SheetsCatalogItem, bool>> whereExpression = x => true;
            foreach (System.Linq.Expressions.Expression<Func<SheetsCatalogItem, bool>> expression in DefaultWhereExpressions)
            {
                whereExpression = whereExpression.And(expression);
            }
            foreach (System.Linq.Expressions.Expression<Func<SheetsCatalogItem, bool>> expression in FilterViewModel.GetWhereExpressions())
            {
                whereExpression = whereExpression.And(expression);
            }
            return ViewsDbContext.Set<SheetsCatalogItem>().Where(whereExpression).Select(x => x.Id).ToList();
        }

        public async void SendToCustomer(SheetsCatalogItem sheetsCatalogItem)
        {
            if (sheetsCatalogItem == null)
            {
                return;
            }

            var filePath = await _export(sheetsCatalogItem);
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            // Uses a separate context on the selected connection string rather than DbContext; it
            // is disposed once the mail dialog call returns.
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Attaches the exported file and takes subject and body from the
                // SalesCatalogExporter mail settings; a null result is treated as no recipient for
                // this customer.
                var model = Models.SheetsCatalogModel.BuildEmail(db, sheetsCatalogItem, new List<string> { filePath }, AppSettings.GetValue("MailSettings.SalesCatalogExporter:Subject"), AppSettings.GetValue("MailSettings.SalesCatalogExporter:Body"));
                if (model == null)
                {
                    // Reports the error against the customer name instead of opening an empty mail
                    // window.
                    NotificationAlertManager.Send(sheetsCatalogItem.CustomerName1, Properties.Resources.Emails_EmailSend_MissingEmailRecipient_Label, Notification.Wpf.NotificationType.Error);
                    return;
                }
                WindowsManager.OpenWindowDialog(new MailWindow(model), Window, Properties.Resources.Emails_EmailSend_Title_Label);
            }
        }

        public bool CanOpenImportWindow()
        {
            return CanAddPermission;
        }

        /// <summary>
        /// Offers csv, xls and xlsx files; if the dialog is cancelled nothing opens. The chosen
        /// path goes to the importer together with DbContext.
        /// </summary>
        public async void OpenImportWindow()
        {
            var path = string.Empty;
            using (System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                fileDialog.Filter = "csv files (*.csv)|*.csv|xls files (*.xls)|*.xls|xlsx files (*.xlsx)|*.xlsx";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;

                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    path = fileDialog.FileName;
                    var win = new Child(new SheetsCatalogImporter(path, DbContext))
                    {
                        SizeToContent = SizeToContent.Manual,
                        WindowState = WindowState.Maximized
                    };
                    WindowsManager.OpenWindowDialog(win, Window, "Entities.SheetsCatalogs.ImportWindow.Label");
                }
            }
        }

        #endregion DynaCommands

        #endregion Methods
    }
}
