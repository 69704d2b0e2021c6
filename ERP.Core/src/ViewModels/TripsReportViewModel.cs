/*
 * Drives a trips report screen: bindable filter properties (date range, carrier, supplier, vehicle
 * type, trip, grouping) feed CreateReport, which builds a list of predicate expressions, runs the
 * query on a background task and publishes TripModels plus a dynamic list view through the UI
 * dispatcher. The loaded TripModels are then the state that later actions read: Save writes
 * calculated costs back to the trip entities, and the PDF and Excel exports build their data from
 * them. The Crystal export instead passes the filter values to a separate viewer. After each load
 * the save and export commands re-check whether they can run. Lookup collections and commands are
 * built lazily on first read and then cached.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.TripsReport;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using System.Linq.Expressions;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Trips;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Exporter.FormatExporter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Interfaces;
using MahApps.Metro.Controls.Dialogs;
using ZetaLongPaths;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.UserControls.TripsReports.Filters;
using ERP.Domain.Components.Exporter;
using Resources = ERP.Core.Properties.Resources;
using System;
using ERP.Core.UserControls.TripsReports.DynamicLists;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Keeps the filter values and the last loaded TripModels as instance state shared by all
    /// commands, so a report must be created before saving or exporting to PDF or Excel.
    /// </summary>
    public class TripsReportViewModel :
      BaseReportViewModel<TripModel, Trip>
    {
        private CarriersSearchListViewModel _carriersSearchListViewModel;

        /// <summary>
        /// Built on first read with the Window current at that moment and reused afterwards, so a
        /// later change of Window does not reach an already created list.
        /// </summary>
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
                }

                return _carriersSearchListViewModel;
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        /// <summary>
        /// Same lazy pattern as the carriers list: created once with the current Window, then
        /// cached.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        private TripsSearchListViewModel _tripsSearchListViewModel;

        /// <summary>
        /// Same lazy pattern: created once with the current Window, then cached.
        /// </summary>
        public TripsSearchListViewModel TripsSearchListViewModel
        {
            get
            {
                if (_tripsSearchListViewModel == null)
                {
                    _tripsSearchListViewModel = new TripsSearchListViewModel(Window);
                }

                return _tripsSearchListViewModel;
            }
        }
        private ObservableCollection<IGenericFormatExporter<SalesOrderRow>> _availableFormatExporters;
        /// <summary>
        /// Holds the Excel exporter first and the PDF exporter second; SelectedFormatExporter falls
        /// back to the first entry.
        /// </summary>
        public ObservableCollection<IGenericFormatExporter<SalesOrderRow>> AvailableFormatExporters
        {
            get
            {
                if (_availableFormatExporters == null)
                {
                    _availableFormatExporters = new ObservableCollection<IGenericFormatExporter<SalesOrderRow>>();
                    _availableFormatExporters.Add(new XlsExporter<SalesOrderRow>());
                    _availableFormatExporters.Add(new PdfExporter<SalesOrderRow>());
                }

                return _availableFormatExporters;
            }
        }


        private IGenericFormatExporter<SalesOrderRow> _selectedFormatExporter;
        public IGenericFormatExporter<SalesOrderRow> SelectedFormatExporter
        {
            get
            {
                // When nothing is chosen, the XLS exporter is picked and stored, so setting null
                // is replaced by it on the next read.
                if (_selectedFormatExporter == null)
                {
                    _selectedFormatExporter = AvailableFormatExporters.First();
                }

                return _selectedFormatExporter;
            }
            set
            {
                _selectedFormatExporter = value;

                NotifyPropertyChanged("SelectedFormatExporter");
            }
        }

        private Dictionary<int, string> _vehicleTypeComboItems;
        public Dictionary<int, string> VehicleTypeComboItems
        {
            get
            {
                if (_vehicleTypeComboItems == null)
                {
                    // Loaded once from non-deleted vehicle types, keyed by id and ordered by
                    // description; the model is disposed right away, and database changes are not
                    // seen by this instance afterwards.
                    using (VehicleTypeModel vehicleTypeModel = new VehicleTypeModel())
                    {
                        _vehicleTypeComboItems = vehicleTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).OrderBy(x => x.Value)
                                   .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _vehicleTypeComboItems;
            }
        }

        private Dictionary<GroupType, string> _groupTypeComboItems;
        public Dictionary<GroupType, string> GroupTypeComboItems
        {
            get
            {
                // Grouping choices reach only the Crystal viewer, which receives GroupType in
                // ExportCrystal; CreateReport does not use it.
                if (_groupTypeComboItems == null)
                {
                    _groupTypeComboItems = new Dictionary<GroupType, string>();
                    _groupTypeComboItems.Add(GroupType.Trip, Resources.Entities_Delivery_Properties_Trip_Label);
                    _groupTypeComboItems.Add(GroupType.Customer, Resources.Entities_Default_Properties_Customer_Label);
                    _groupTypeComboItems.Add(GroupType.Carrier, Resources.Entities_ProductTransaction_Properties_Carrier_Label);
                }

                return _groupTypeComboItems;
            }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // A start later than EndDate is not kept: the field becomes null rather than
                // keeping its old value. An equal date is accepted, so the range can be a single
                // day.
                _startDate = (value != null) && ((EndDate == null) || (value.GetValueOrDefault() <= EndDate.GetValueOrDefault())) ? value : null;

                NotifyPropertyChanged("StartDate");
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Mirror of StartDate: an end before StartDate clears EndDate. Each setter checks
                // only against the other, so order matters: with a range of days 1 to 5, setting
                // the start to 10 first clears it (10 > 5); setting the end to 12 then succeeds,
                // which leaves the start empty.
                _endDate = (value != null) && ((StartDate == null) || (value.GetValueOrDefault() >= StartDate.GetValueOrDefault())) ? value : null;

                NotifyPropertyChanged("EndDate");
            }
        }

        private int? _carrierId;
        /// <summary>
        /// Plain bindable filter ids; CreateReport skips each one when IsNullOrZero holds for it.
        /// </summary>
        public int? CarrierId
        {
            get { return _carrierId; }

            set
            {
                _carrierId = value;

                NotifyPropertyChanged("CarrierId");
            }
        }

        private int? _supplierId;
        public int? SupplierId
        {
            get { return _supplierId; }

            set
            {
                _supplierId = value;

                NotifyPropertyChanged("SupplierId");
            }
        }

        private int? _vehicleTypeId;
        public int? VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set
            {
                _vehicleTypeId = value;

                NotifyPropertyChanged("VehicleTypeId");
            }
        }

        private int? _tripId;
        public int? TripId
        {
            get { return _tripId; }
            set
            {
                _tripId = value;

                NotifyPropertyChanged("TripId");
            }
        }

        private GroupType _groupType;
        public GroupType GroupType
        {
            get
            {
                return _groupType;
            }
            set
            {
                _groupType = value;
                NotifyPropertyChanged("GroupType");
            }
        }

        private DelegateCommand _openTripCommand;
        public DelegateCommand OpenTripCommand
        {
            get
            {
                if (_openTripCommand == null)
                {
                    // The parameter is cast with as, so a TripModel is passed on and anything else
                    // arrives as null.
                    _openTripCommand = new DelegateCommand((param) =>
                    {
                        OpenTrip(param as TripModel);
                    });
                }
                return _openTripCommand;
            }
        }

        private DelegateCommand _createReportCommand;
        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    _createReportCommand = new DelegateCommand((param) =>
                    {
                        CreateReport();
                    },
                    (param) =>
                    {
                        return CanCreateReport();
                    });
                }

                return _createReportCommand;
            }
        }

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand((param) =>
                    {
                        Save();
                    },
                    (param) =>
                    {
                        // Enabled only while TripModels holds rows; CreateReport raises
                        // CanExecuteChanged after each load so the button refreshes.
                        return CanSave();
                    });
                }

                return _saveCommand;
            }
        }

        public TripsReportViewModel()
        {
            // DataContext is this view model, so the Crystal options panel binds directly to the
            // same filter and grouping properties.
            CrystalOptions = new TripsReportCrystalOptions { DataContext = this };
        }

        public void OpenTrip(TripModel selectedModel)
        {
            // Opens the trip editor by the entity id; the window title is passed as a resource
            // key.
            EditWindow editWindow = new EditWindow(new TripEdit(selectedModel.Entity.Id), false);

            WindowsManager.OpenWindow(editWindow, "Trips.TripEdit.Title.Label");
        }

        private ObservableCollection<TripModel> _tripModel;
        public ObservableCollection<TripModel> TripModels
        {
            get
            {
                return _tripModel;
            }

            set
            {
                _tripModel = value;
                NotifyPropertyChanged("TripModels");
            }
        }

        public override void CreateReport()
        {
            // Clearing DynamicList first removes the previous results from view while the new
            // query runs.
            DynamicList = null;

            Mouse.OverrideCursor = Cursors.Wait;

            StartReport();

            // Each predicate is applied as its own Where, so all must hold. Deleted trips and
            // trips without any live product transaction are always excluded. The lambdas read the
            // filter properties through this, so the query uses the values present when it
            // executes on the background task.
            List<Expression<Func<ERP.Database.Trip, bool>>> expressions = new List<Expression<Func<ERP.Database.Trip, bool>>>();

            expressions.Add(x => !x.IsDeleted);

            expressions.Add(x => x.ProductTransactions.Any(y => !y.IsDeleted));

            if (StartDate.HasValue)
            {
                // TruncateTime compares only the date part, so StartDate matches any time on its
                // day and EndDate includes the whole of its day.
                expressions.Add(x => DbFunctions.TruncateTime(x.TransportDateTime) >= DbFunctions.TruncateTime(StartDate));
            }

            if (EndDate.HasValue)
            {
                expressions.Add(x => DbFunctions.TruncateTime(x.TransportDateTime) <= DbFunctions.TruncateTime(EndDate));
            }

            // Carrier, supplier, vehicle type and trip filters combine; supplier and vehicle type
            // are matched through the trip's carrier.
            if (!CarrierId.IsNullOrZero())
            {
                expressions.Add(x => x.CarrierId == CarrierId);
            }

            if (!SupplierId.IsNullOrZero())
            {
                expressions.Add(x => x.Carrier.SupplierId == SupplierId);
            }

            if (!VehicleTypeId.IsNullOrZero())
            {
                expressions.Add(x => x.Carrier.VehicleTypeId == VehicleTypeId);
            }

            if (!TripId.IsNullOrZero())
            {
                expressions.Add(x => x.Id == TripId);
            }

            ObservableCollection<TripModel> tripModels = new ObservableCollection<TripModel>();
            // Query and model construction run off the UI thread; tripModels is filled completely
            // before it is published through TripModels.
            Task.Run(() => {
                List<string> strings = new List<string>();

                var entities = DbContext.Trips.AsQueryable();

                foreach (var item in expressions)
                {
                    entities = entities.Where(item);
                }

                foreach (var item in strings)
                {
                    entities = entities.Include(item);
                }

                // Rows come ordered by carrier and then by transport time.
                entities = entities.OrderBy(x => x.CarrierId).ThenBy(x => x.TransportDateTime);

                // Enumerating the queryable executes the database query here; each trip becomes
                // one TripModel.
                foreach (var entity in entities)
                {
                    TripModel tripModel = new TripModel(entity);
                    tripModels.Add(tripModel);
                }

                TripModels = tripModels;

                StopReport();

                // The list view and command states are touched only through the dispatcher.
                // Raising CanExecuteChanged lets the save and export buttons re-evaluate against
                // the new TripModels.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DynamicList = new TripsReportDynamicList { DataContext = tripModels };

                    ExportPdfCommand.RaiseCanExecuteChanged();
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportCrystalCommand.RaiseCanExecuteChanged();
                    SaveCommand.RaiseCanExecuteChanged();

                    Mouse.OverrideCursor = null;
                });
            }).ContinueWith((task) =>
            {
                // Runs only when the task faulted: the cursor is reset and the innermost exception
                // message is shown. On success this continuation is cancelled and skipped.
                StopReport();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    Mouse.OverrideCursor = null;
                    MessageBox.Show(task.Exception.GetBaseException().Message);
                });
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
        /// <summary>
        /// Called on each validation tick. The Crystal command's state is raised through the
        /// dispatcher, and the PDF one directly on the calling thread.
        /// </summary>
        public async override Task OnValidationTickElapsed()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ExportCrystalCommand.RaiseCanExecuteChanged();
            });

            ExportPdfCommand.RaiseCanExecuteChanged();
        }

        private bool CanSave()
        {
            return TripModels != null && TripModels.Count > 0;
        }
        private async Task Save()
        {
            // The progress dialog stays open behind the confirmation box. It closes only after
            // SaveChangesAsync, even when saving fails.
            var loader = await (Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow).ShowProgressAsync("", "");
            loader.SetIndeterminate();

            // Yes overwrites the stored costs of every loaded trip with the calculated ones. No
            // fills only trips whose stored transport and extra costs are both 0. Example: a trip
            // with TransportCost 0 and ExtraCost 15 is left unchanged on No and overwritten on
            // Yes.
            if (MessageBox.Show("Vuoi sovrascrivere il costo dei viaggi già valorizzati?", "ATTENZIONE", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                await Task.Run(() => {
                    foreach (var item in TripModels)
                    {
                        var oldCost = item.CalculatedCost;
                        var oldExtraCost = item.CalculatedExtraCost;

                        // Values are copied into the entities in memory only; nothing reaches the
                        // database until SaveChangesAsync below.
                        item.Entity.TransportCost = oldCost;
                        item.Entity.ExtraCost = oldExtraCost;
                    }
                });
            }
            else
            {
                await Task.Run(() => {
                    foreach (var item in TripModels.Where(x => x.Entity.ExtraCost == 0 && x.Entity.TransportCost == 0))
                    {
                        var oldCost = item.CalculatedCost;
                        var oldExtraCost = item.CalculatedExtraCost;

                        item.Entity.TransportCost = oldCost;
                        item.Entity.ExtraCost = oldExtraCost;
                    }
                });
            }

            try
            {
                // Persists through DbContext, the same member CreateReport queried the trips from.
                // A failure is shown as a message, and the loader still closes afterwards.
                await DbContext.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            await loader.CloseAsync();
        }

        private List<CrystalTemplate> _crystalTemplates;
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();
                    // Template 1 is always listed. Template 2 is added only if its file exists
                    // under the client Crystal templates path when this list is first built, so a
                    // file added later is not picked up by this instance.
                    CrystalTemplate crystalTemplate = new CrystalTemplate(1, "Template 1", Resources.Crystals_TripsReport_Label, @"TripsReport\TripsCrystal.rpt");
                    _crystalTemplates.Add(crystalTemplate);

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\TripsReport\TripsRecapReportCrystal.rpt"))
                    {
                        CrystalTemplate crystalTemplate2 = new CrystalTemplate(2, "Template 2", Resources.Crystals_TripsRecapReportCrystal_Label, @"TripsReport\TripsRecapReportCrystal.rpt");
                        _crystalTemplates.Add(crystalTemplate2);
                    }
                }

                return _crystalTemplates;
            }
        }

        public override bool CanExportCrystal()
        {
            bool result = true;

            // Export is allowed only when the first template's file exists; the recap template is
            // not checked here.
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\TripsReport\TripsCrystal.rpt"))
            {
                result = false;
            }

            return result;
        }

        public async override void ExportCrystal()
        {
            var path = await GetCrystalTemplatePath();

            // An empty or null path ends the export without opening a viewer.
            if (!string.IsNullOrEmpty(path))
            {
                // The viewer receives the filter values and GroupType, not the loaded TripModels,
                // so the Crystal output does not depend on CreateReport having run.
                TripsReportCrystalViewerViewModel crystalViewerViewModel = new TripsReportCrystalViewerViewModel(StartDate, EndDate, TripId, SupplierId, CarrierId, VehicleTypeId, GroupType, path);

                CrystalViewerWindow reportWindow = new CrystalViewerWindow(crystalViewerViewModel)
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Maximized
                };

                WindowsManager.OpenWindow(reportWindow, "Views.MainWindow.Menu.Items.TripsReport.Text");
            }
        }

        public override bool CanExportPdf()
        {
            bool result = true;

            // Requires both the PDF body template file and at least one loaded trip.
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + @"\TripsReport\Model\Body.xml"))
            {
                result = false;
            }

            if (TripModels == null || TripModels.Count <= 0)
            {
                result = false;
            }

            return result;
        }
        public async override void ExportPdf()
        {
            var loader = await (Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow).ShowProgressAsync("", "");
            loader.SetIndeterminate();

            // The data source is built from the current TripModels and date range.
            PdfExporter<Trip>  exporter = new PdfExporter<Trip>()
            {
                DataSource = new TripPdfExportModel(TripModels, StartDate, EndDate)
            };

            Exception error = null;

            try
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The template row is found by its type name in a separate context opened on
                    // the selected connection string and disposed when the export ends.
                    PdfTemplate pdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "TripsReport");

                    using (PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(pdfTemplate))
                    {
                        // The loader closes once the file is generated. A failure to open that
                        // file with the shell is swallowed, while errors before that reach the
                        // outer catch, which closes the loader and shows the message.
                        var generatedFilePath = await Domain.Components.Exporter.Exporter.ExportTask(exporter, pdfTemplateModel, null, null, new Progress<int>());

                        await loader.CloseAsync();

                        try
                        {
                            Process.Start(generatedFilePath);
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }

            if (error != null)
            {
                await loader.CloseAsync();

                MessageBox.Show(error.Message);
            }
        }

        public override bool CanExportExcel()
        {
            // Excel export needs only loaded rows; no template file is checked.
            var isAnyOfItemsSelected = (TripModels != null && TripModels.Count > 0);

            return isAnyOfItemsSelected;
        }
        public async override void ExportExcel()
        {
            MetroDialogSettings metroDialogSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Entities.Trip.Properties.Trips.Label"),
                NegativeButtonText = App.Resources.GetByKey("Entities.Trip.Properties.TripsAndDocuments.Label")
            };

            // The affirmative button exports trips only. Any other result, including the negative
            // button, exports trips together with their documents.
            var result = await (Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow).ShowMessageAsync(App.Resources.GetByKey("Entities.TabItem.Properties.Type.Label"), "", MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

            if (result != MessageDialogResult.Affirmative)
            {
                using (new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // One export row per trip and product transaction pair: two trips with 3 and 1
                    // transactions give 4 rows, and a trip without transactions gives none.
                    TripsReportProductTransactionsExportViewModel tripsReportExportViewModel = new TripsReportProductTransactionsExportViewModel(new ObservableCollection<TripExportModel>(TripModels.SelectMany(x => x.ProductTransactionModels.Select(y => new TripExportModel(new TripExport(x, y))))));

                    DynaExportWindow importWindow = new DynaExportWindow(tripsReportExportViewModel);

                    WindowsManager.OpenWindowDialog(importWindow, Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, "EXPORT EXCEL");
                }
            }
            else
            {
                using (new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Builds the export from the loaded trips as they are, without expanding them
                    // into their product transactions.
                    TripsReportExportViewModel tripsReportExportViewModel = new TripsReportExportViewModel(TripModels);

                    DynaExportWindow importWindow = new DynaExportWindow(tripsReportExportViewModel);

                    WindowsManager.OpenWindowDialog(importWindow, Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, "EXPORT EXCEL");
                }
            }
        }
    }
}
