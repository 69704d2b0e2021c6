/*
 * Drives the quality catalog list screen. It builds the catalog list, opens add, edit and view
 * windows chosen by catalog type (bag, folding carton or corrugated sheet), and launches the
 * import, export and row recalculation tools. The Excel export reloads each listed catalog with
 * its rows on a worker thread through a private database context. It then flattens every catalog
 * into QualityCatalogExportItem rows, one per catalog line, each repeating the catalog's header
 * data. The window factories are public and static, taking a type name or enum value plus an id.
 */
#region

using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.QualityCatalogs;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using PackIconKind = MaterialDesignThemes.Wpf.PackIconKind;
using Properties = ERP.Core.Properties;
using QualityCatalog = ERP.Database.QualityCatalog;

#endregion

namespace ERP.Core.ViewModels.QualityCatalogs
{
    public class QualityCatalogsViewListViewModel : BaseViewListViewModel<QualityCatalogItem>
    {
        /// <summary>
        /// Created lazily by FilterViewModel, with BuildList as its callback so that filter changes
        /// rebuild the list.
        /// </summary>
        public QualityCatalogsViewFilterViewModel _qualityCatalogsViewFilterViewModel;
        private System.Windows.Controls.UserControl _editableListActions;
        DelegateCommand _openExportWindowCommand;
        DelegateCommand _openCatalogRowsRecalculatorCommand;
        DelegateCommand _openImportWindowCommand;
        /// <summary>
        /// Built once on first read and reused after that; see AddTypes.
        /// </summary>
        private List<AddType> _addTypes;

        /// <summary>
        /// The filter view model is created on first access, and the same instance is returned
        /// after that.
        /// </summary>
        public override BaseViewFilterViewModel<QualityCatalogItem> FilterViewModel => _qualityCatalogsViewFilterViewModel ??= new QualityCatalogsViewFilterViewModel(() => BuildList());
        public override System.Windows.Controls.UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new QualityCatalogsEditableListActions();
                }

                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged("EditableListActions");
            }
        }
        public DelegateCommand OpenExportWindowCommand
        {
            get
            {
                // Enabled only when CanOpenExportWindow returns true, i.e. when CustomizedCode
                // reports the matching customization.
                return _openExportWindowCommand ?? (_openExportWindowCommand = new DelegateCommand(param => OpenExportWindow(),
                    param => CanOpenExportWindow()));
            }
        }
        public DelegateCommand OpenCatalogRowsRecalculatorCommand
        {
            get
            {
                return _openCatalogRowsRecalculatorCommand ?? (_openCatalogRowsRecalculatorCommand = new DelegateCommand(param => OpenCatalogRowsRecalculator(),
                               param => CanOpenCatalogRowsRecalculator()));
            }
            set
            {
                _openCatalogRowsRecalculatorCommand = value;
                NotifyPropertyChanged("OpenCatalogRowsRecalculatorCommand");
            }
        }
        public DelegateCommand OpenImportWindowCommand
        {
            get
            {
                return _openImportWindowCommand ?? (_openImportWindowCommand = new DelegateCommand(
                           param => OpenImportWindow()));
            }
        }

        public override List<AddType> AddTypes
        {
            get
            {
                // The options depend on the installation flags and are computed once. An
                // installation that matches several factory kinds gets one entry for each kind,
                // and one that matches none gets an empty list. The second argument of each entry
                // is a QualityType name, which GetAddWindow parses back when Add receives it as
                // param.
                if (_addTypes == null)
                {
                    _addTypes = new List<AddType>();
                    if (InstallationUtils.IsIntegratedFactory()
                        || InstallationUtils.IsSheetsFactory()
                        || InstallationUtils.IsBoxFactory())
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("QualityCatalogs.QualityCatalogAdd.Title.Label"), "CorrugatedSheet", PackIconKind.ClipboardList));
                    }

                    if (InstallationUtils.IsFoldingCartonFactory())
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("QualityCatalogs.FoldingCartonQualityCatalogAdd.Title.Label"), "FoldingCarton", PackIconKind.PartOfAPackage));
                    }

                    if (InstallationUtils.IsBagsFactory())
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("QualityCatalogs.BagQualityCatalogAdd.Title.Label"), "Bag", PackIconKind.ShoppingBag));
                    }
                }

                return _addTypes;
            }
        }

        public QualityCatalogsViewListViewModel()
        {
            // The list is loaded as soon as the view model is constructed.
            BuildList();
        }

        public bool CanOpenExportWindow()
        {
            return CustomizedCode.IsVellalor();
        }

        public void OpenExportWindow()
        {
            // The exporter starts with an empty model list, and the database context is shared
            // with this view model.
            List<QualityCatalogModel> models = new List<QualityCatalogModel>();
            Child child = new Child(new QualityCatalogExporter(models, DbContext)) { };
            child.SetStaticDimensions(1300, 800);
            WindowsManager.OpenWindowDialog(child, Window, "Views.MainWindow.Menu.Items.QualityCatalogs.Text");
        }

        /// <summary>
        /// Declared async void although nothing inside is awaited, so it runs synchronously up to
        /// its end.
        /// </summary>
        public async void OpenImportWindow()
        {
            string fileName = string.Empty;
            string filePath = string.Empty;
            using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                openFileDialog.Filter = "csv files (*.csv)|*.csv";
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = true;

                // The importer opens only when the user confirms a file. Cancelling the file
                // dialog leaves the screen untouched.
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    filePath = openFileDialog.FileName;
                    Child child = new Child(new QualityCatalogsImporter(filePath, DbContext))
                    {
                        WindowState = System.Windows.WindowState.Maximized,
                        SizeToContent = System.Windows.SizeToContent.Manual
                    };
                    // Opened as a separate maximized window, not as a dialog owned by this list.
                    WindowsManager.OpenWindow(child, "Entities.QualityCatalog.ImportWindow.Label");
                }
            }
        }

        public bool CanOpenCatalogRowsRecalculator()
        {
            return true;
        }

        public void OpenCatalogRowsRecalculator()
        {
            DynaWindow child = new Child(new QualityCatalogsRecalculator(DbContext))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };
            // The callback reruns the filter's action, so the list can be reloaded after the
            // recalculator has changed catalog rows.
            WindowsManager.OpenWindowDialog(child, Window, "Views.MainWindow.Menu.Items.QualityCatalogRowsRecalc.Text", () => FilterViewModel.FilterAction());
        }
        public override bool CanExport()
        {
            // Export stays disabled while the list holds no items, even when the base class would
            // allow it.
            return base.CanExport() && ItemsCollection.Any();
        }

        public override async void Export()
        {
            // The progress dialog is shown on the main window before the slow work starts and is
            // set to indeterminate, since the number of rows is not known ahead of time.
            ProgressDialogController loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();
            try
            {
                // _buildExportItems runs on a thread-pool thread so the UI stays responsive while
                // every catalog is reloaded with its rows.
                var items = await Task.Run(() => _buildExportItems());

                if (items != null && items.Any())
                {
                    var vm = new QualityCatalogsViewExportViewModel(items);
                    // The progress dialog is closed before the export window opens, so it does not
                    // stay over the export view.
                    var view = new BaseViewExportWindow(vm); await loader.CloseAsync();
                    WindowsManager.OpenWindowDialog(view, System.Windows.Application.Current.MainWindow as MetroWindow, "EXPORT EXCEL");
                }
                else
                {
                    // With no rows to export, only the progress dialog is closed and no window
                    // appears.
                    await loader.CloseAsync();
                }
            }
            catch (Exception)
            {
                // Any failure while building the rows closes the progress dialog and shows an
                // error notification instead of propagating, because an async void method has no
                // caller to catch the exception.
                await loader.CloseAsync(); NotificationAlertManager.Send("", Properties.Resources.Entities_CronJob_Properties_AlarmStockFailed_Label, NotificationType.Error);
            }
        }

        private ObservableCollection<QualityCatalogExportItem> _buildExportItems()
        {
            // A new context is created here, and it hides the view model's DbContext. The worker
            // thread therefore reads through its own context and not the one the UI uses.
            using (ErpDatabaseContainer DbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                ObservableCollection<QualityCatalogExportItem> ret = new ObservableCollection<QualityCatalogExportItem>();

                foreach (QualityCatalogItem baseItem in ItemsCollection)
                {
                    // Each listed catalog is reloaded by Id with every related collection the
                    // export needs eagerly included. AsNoTracking keeps these read-only entities
                    // out of the context's change tracking.
                    var qualityCatalogItem = DbContext.QualityCatalogs.Include("MeasureUnit")
                        .Include("QualityCatalogQualityRows.QualityCatalogQualityRowQuantities")
                        .Include("QualityCatalogQualityRows.MeasureUnit")
                        .Include("QualityCatalogQualityRows.Quality.QualitySuppliers")
                        .Include("QualityCatalogPaperTypeRows.PaperType")
                        .Include("QualityCatalogPaperTypeRows.FluteDefinition")
                        .Include("QualityCatalogFluteDefinitionRows.FluteDefinition")
                        .Include("QualityCatalogMinimumQuantities.FluteDefinition")
                        .Include("Supplier")
                        .Include("Customer")
                        .Where(x => x.Id == baseItem.Id)
                        .AsNoTracking()
                        .FirstOrDefault();

                    // For each catalog the output order is: each non-deleted quality row followed
                    // by its quantity steps, then flute rows, paper type rows and minimum
                    // quantities. For example, 2 quality rows with 3 and 0 quantities plus 1 flute
                    // row give 2 + 3 + 1 = 6 rows.
                    foreach (QualityCatalogQualityRow qualityRow in qualityCatalogItem.QualityCatalogQualityRows.Where(x => !x.IsDeleted))
                    {
                        QualityCatalogExportItem header = new QualityCatalogExportItem();
                        _setHeader(header, qualityCatalogItem);

                        header.Type = Properties.Resources.EntityTypes_QualityCatalogQualityRow_Label;
                        header.QualityCode = qualityRow.Quality.Code;
                        // Picks the code of the first non-deleted supplier entry of the quality
                        // whose SupplierId matches the listed catalog's supplier. The value is
                        // null when no entry matches.
                        header.QualitySupplierCode = qualityRow.Quality.QualitySuppliers.Where(x => !x.IsDeleted && x.SupplierId == baseItem.SupplierId).Select(x => x.Code).FirstOrDefault();
                        header.QualityRowMeasureUnit = qualityRow.MeasureUnit.Code;
                        header.Price = qualityRow.Price;
                        ret.Add(header);

                        //Quantities
                        foreach (QualityCatalogQualityRowQuantity qualityQuantity in qualityRow.QualityCatalogQualityRowQuantities.Where(x => !x.IsDeleted))
                        {
                            QualityCatalogExportItem quantity = new QualityCatalogExportItem();
                            _setHeader(quantity, qualityCatalogItem);

                            quantity.Type = Properties.Resources.QualityCatalogs_QualityRowQuantity_Title_Label;
                            // Each quantity step copies the quality code, supplier code and
                            // measure unit from its quality row's header row, so the step can be
                            // read on its own in the flat export.
                            quantity.QualityCode = header.QualityCode;
                            quantity.QualitySupplierCode = header.QualitySupplierCode;
                            // The step's QuantityM2 is exported as the generic Quantity, next to
                            // the step's own price.
                            quantity.Quantity = qualityQuantity.QuantityM2;
                            quantity.QualityRowMeasureUnit = header.QualityRowMeasureUnit;
                            quantity.Price = qualityQuantity.Price;
                            ret.Add(quantity);
                        }
                    }

                    foreach (QualityCatalogFluteDefinitionRow fluteDefinitionRow in qualityCatalogItem.QualityCatalogFluteDefinitionRows.Where(x => !x.IsDeleted))
                    {
                        QualityCatalogExportItem header = new QualityCatalogExportItem();
                        _setHeader(header, qualityCatalogItem);

                        header.Type = Properties.Resources.EntityTypes_QualityCatalogFluteDefinitionRow_Label;
                        header.Flute = fluteDefinitionRow.FluteDefinition.Code;
                        header.TakeUpFactor = fluteDefinitionRow.TakeUpFactor;
                        header.Discount = fluteDefinitionRow.Discount;
                        header.Price = fluteDefinitionRow.Price;
                        ret.Add(header);
                    }

                    foreach (QualityCatalogPaperTypeRow paperTypeRow in qualityCatalogItem.QualityCatalogPaperTypeRows.Where(x => !x.IsDeleted))
                    {
                        QualityCatalogExportItem header = new QualityCatalogExportItem();
                        _setHeader(header, qualityCatalogItem);

                        header.Type = Properties.Resources.EntityTypes_QualityCatalogPaperTypeRow_Label;
                        header.PaperType = paperTypeRow.PaperType.Code;
                        header.Flute = paperTypeRow.FluteDefinition.Code;
                        header.Price = paperTypeRow.Price;
                        ret.Add(header);
                    }

                    // Minimum quantity rows carry no price, so their Price stays 0 in the export.
                    foreach (QualityCatalogMinimumQuantity minimumQuantity in qualityCatalogItem.QualityCatalogMinimumQuantities.Where(x => !x.IsDeleted))
                    {
                        QualityCatalogExportItem header = new QualityCatalogExportItem();
                        _setHeader(header, qualityCatalogItem);

                        header.Type = Properties.Resources.Views_MainWindow_Menu_Items_QualityCatalogMinimumQuantity_Text;
                        header.Flute = minimumQuantity.FluteDefinition.Code;
                        // MinLm and MinM2 are cast to decimal, and so are the catalog minimums in
                        // _setHeader, to fit the decimal export fields.
                        header.MinimumQuantityMinLm = (decimal)minimumQuantity.MinLm;
                        header.MinimumQuantityMinM2 = (decimal)minimumQuantity.MinM2;
                        ret.Add(header);
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Copies the catalog-level fields shared by every export row of one catalog.
        /// </summary>
        private void _setHeader(QualityCatalogExportItem exportItem, QualityCatalog item)
        {
            // A catalog with a supplier is exported by supplier name. Otherwise the customer's
            // code and name are used, so only one of the two full-name fields is set.
            if (item.Supplier != null)
            {
                exportItem.SupplierFullName = item.Supplier.Code + " - " + item.Supplier.Name1;
            }
            else
            {
                exportItem.CustomerFullName = item.Customer.Code + " - " + item.Customer.Name1;
            }

            exportItem.Code = item.Code;
            exportItem.Description = item.Description;
            exportItem.ExternalCode = item.ExternalCode;
            exportItem.EffectiveDate = item.EffectiveDate;
            exportItem.ExpirationDate = item.ExpirationDate;
            exportItem.TrimPercent = (decimal)item.TrimPercent;
            exportItem.CatalogMinM2 = (decimal)item.MinM2;
            exportItem.CatalogMinKg = (decimal)item.MinKg;
            exportItem.CatalogMinLm = (decimal)item.MinLm;
            exportItem.CatalogMeasureUnit = item.MeasureUnit.Code;
            // CatalogType stays null when the type matches none of the three checks.
            if (item.Type == QualityType.CorrugatedSheet)
            {
                exportItem.CatalogType = Properties.Resources.ComboBoxes_ProductGroupProductTypes_Items_CorrugatedSheet;
            }
            if (item.Type == QualityType.Bag)
            {
                exportItem.CatalogType = Properties.Resources.ComboBoxes_BomTypes_Items_Bag;
            }
            if (item.Type == QualityType.FoldingCarton)
            {
                exportItem.CatalogType = Properties.Resources.ComboBoxes_ProductGroupProductTypes_Items_FoldingCarton;
            }
        }

        public override void Add(object param)
        {
            // A null param picks a default type from the installation: bags take precedence over
            // folding carton, and any other installation falls back to corrugated sheet.
            if (param == null)
            {
                if (InstallationUtils.IsBagsFactory())
                {
                    param = QualityType.Bag.ToString();
                }
                else if (InstallationUtils.IsFoldingCartonFactory())
                {
                    param = QualityType.FoldingCarton.ToString();
                }
                else
                {
                    param = QualityType.CorrugatedSheet.ToString();
                }
            }

            WindowsManager.OpenWindow(GetAddWindow(param.ToString()), "QualityCatalogs.QualityCatalogAdd.Title.Label");
        }

        public static DynaWindow GetAddWindow(string param)
        {
            // If parsing fails, the TryParse result is ignored and type keeps the enum's zero
            // value. That value goes to the default branch unless it equals Bag or FoldingCarton.
            Enum.TryParse(param, out QualityType type);

            switch (type)
            {
                case QualityType.Bag:
                    // Bag and corrugated sheet share the same add control, and the type passed in
                    // tells them apart. Each add window starts from a new QualityCatalog wrapped
                    // in a new model.
                    return new AddWindow(new UserControls.QualityCatalogs.QualityCatalogAdd(null, new QualityCatalogModel(new QualityCatalog(), true, false), type)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
                case QualityType.FoldingCarton:
                    return new AddWindow(new UserControls.QualityCatalogs.FoldingCartonQualityCatalogAdd(null, new QualityCatalogModel(new QualityCatalog(), true, false), type)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
                case QualityType.CorrugatedSheet:
                default:
                    return new AddWindow(new UserControls.QualityCatalogs.QualityCatalogAdd(null, new QualityCatalogModel(new QualityCatalog(), true, false), type)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            }
        }

        public override void Edit(QualityCatalogItem viewItem)
        {
            // The item's numeric QualityType is cast to the enum to pick the matching edit window
            // for that catalog Id.
            WindowsManager.OpenWindow(GetEditWindow((QualityType)viewItem.QualityType, viewItem.Id), "QualityCatalogs.QualityCatalogEdit.Title.Label");
        }

        public static DynaWindow GetEditWindow(QualityType value, int id)
        {
            switch (value)
            {
                case QualityType.Bag:
                    return new EditWindow(new UserControls.QualityCatalogs.QualityCatalogEdit(null, id, value)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
                case QualityType.FoldingCarton:
                    return new EditWindow(new UserControls.QualityCatalogs.FoldingCartonQualityCatalogEdit(null, id, value)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
                case QualityType.CorrugatedSheet:
                default:
                    return new EditWindow(new UserControls.QualityCatalogs.QualityCatalogEdit(null, id, value)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            }
        }

        public override void View(QualityCatalogItem viewItem)
        {
            WindowsManager.OpenWindow(GetViewWindow((QualityType)viewItem.QualityType, viewItem.Id), "QualityCatalogs.QualityCatalogView.Title.Label");
        }

        /// <summary>
        /// The view windows reuse the edit controls for each type, wrapped in a ViewWindow instead
        /// of an EditWindow.
        /// </summary>
        public static DynaWindow GetViewWindow(QualityType value, int id)
        {
            switch (value)
            {
                case QualityType.Bag:
                    return new ViewWindow(new UserControls.QualityCatalogs.QualityCatalogEdit(null, id, value)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
                case QualityType.FoldingCarton:
                    return new ViewWindow(new UserControls.QualityCatalogs.FoldingCartonQualityCatalogEdit(null, id, value)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
                case QualityType.CorrugatedSheet:
                default:
                    return new ViewWindow(new UserControls.QualityCatalogs.QualityCatalogEdit(null, id, value)) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            }
        }
    }
}
