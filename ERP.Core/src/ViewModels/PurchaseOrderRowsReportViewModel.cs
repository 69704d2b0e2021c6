/*
 * Backs a purchase-order-row report screen. Filter properties bound to the view feed
 * _getWhereExpressions, and _getQuery combines those conditions with eager-load paths and ordering
 * into one deferred query over PurchaseOrderRows. CreateReport runs that query on a background
 * task, wraps each row in a PurchaseOrderRowModel, computes per-product-group totals, and then
 * builds the dynamic list bound back to this object on the UI dispatcher. The loaded rows are
 * shared state for the row commands: SelectAll and the shipping-date commands act on checked rows,
 * and ExportRemind groups checked rows by supplier, exports one PDF per supplier and records a
 * reminder for each exported row. Excel export reuses _getQuery with the current filters, Crystal
 * export passes the filter values to a viewer, and combo-box lookups are loaded lazily and cached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.PurchaseOrderRowsReport;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseOrderRowsReports.DynamicLists;
using ERP.Core.ViewModels.DynaReports;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Modello vista del report dettagli ordini di acquisto.
    /// </summary>
    public class PurchaseOrderRowsReportViewModel : BaseReportViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        #region Members

        /// <summary>
        /// Search list view models are created on first read by their getters, which pass the host
        /// Window; a setter can replace them.
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private CostCentersSearchListViewModel _costCentersSearchListViewModel;
        /// <summary>
        /// Combo-box sources stay null until first read; the getters fill them from the database
        /// and keep the result. Only the plants list is reset, by SupplierId, so that it can be
        /// reloaded.
        /// </summary>
        private Dictionary<int, string> _plantsComboItems;
        private Dictionary<int, string> _seriesComboItems;
        private Dictionary<int, string> _purchaseOrderRowsEditableListFilterComboItems;
        private Dictionary<int, string> _productCategoryComboItems;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _depositComboItems;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// Current filter values. Every condition built from them is read again each time _getQuery
        /// builds its expressions.
        /// </summary>
        private int? _seriesId;
        private int? _productId;
        private int? _supplierId;
        private int? _plantId;
        private int? _depositId;
        private int? _costCenterId;
        /// <summary>
        /// Date bounds. The setters keep each start on or before its end by storing null for a
        /// value that would invert the range.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;
        private DateTime? _deliveryStartDate;
        private DateTime? _deliveryEndDate;
        private int? _productCategoryId;
        private int? _productGroupId;
        private int? _purchaseOrderRowsFilterId;
        private string _documentNumber;
        /// <summary>
        /// Mirrors the last SelectAll assignment; it is not recomputed when single rows are checked
        /// or unchecked.
        /// </summary>
        private bool _selectAll;
        private bool _shouldSeeOnlyRowsWithReminders;
        private DelegateCommand _createReportCommand;
        private DelegateCommand _exportRemindCommand;
        private DelegateCommand _increaseShippingDateCommand;
        private DelegateCommand _decreaseShippingDateCommand;
        /// <summary>
        /// Cached template list, built once by CrystalTemplates from the files present at that
        /// moment.
        /// </summary>
        private List<CrystalTemplate> _crystalTemplates;
        /// <summary>
        /// Rows from the last successful CreateReport. Null until the first report completes, and
        /// each CreateReport replaces it with a new collection.
        /// </summary>
        private ObservableCollection<PurchaseOrderRowModel> _purchaseOrderRowModels;
        /// <summary>
        /// Per-product-group totals from the last CreateReport, keyed by group description.
        /// </summary>
        private Dictionary<string, TotalItem> _totals;

        #endregion

        #region Properties

        /// <summary>
        /// Ottiene o imposta il modello vista per la ricerca dei fornitori.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // Created on first read, using the Window set on this view model at that time; the
                // two search view models below follow the same pattern.
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }

            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Ottiene o imposta il modello vista per la ricerca articoli.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }

                return _productsSearchListViewModel;
            }

            set
            {
                _productsSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Ottiene o imposta il modello vista per la ricerca dei centri di costo.
        /// </summary>
        public CostCentersSearchListViewModel CostCentersSearchListViewModel
        {
            get
            {
                if (_costCentersSearchListViewModel == null)
                {
                    _costCentersSearchListViewModel = new CostCentersSearchListViewModel(Window);
                }

                return _costCentersSearchListViewModel;
            }

            set
            {
                _costCentersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Ottiene o imposta gli stabilimenti in lista.
        /// </summary>
        public Dictionary<int, string> PlantsComboItems
        {
            get
            {
                // Built only when null. The SupplierId setter clears it so the next read reloads
                // plants for the new supplier.
                if (_plantsComboItems == null)
                {
                    using (PlantModel plantModel = new PlantModel())
                    {
                        // Without a supplier the list is empty rather than offering every plant.
                        if (!SupplierId.IsNullOrZero())
                        {
                            // Keeps non-deleted plants with at least one non-deleted
                            // SupplierPlants link to the selected supplier. Each label joins Code
                            // and Name1 with " - ", e.g. code P01 and Name1 Nord become "P01 -
                            // Nord".
                            _plantsComboItems = plantModel.GetEntities(x => !x.IsDeleted && x.SupplierPlants.Any(x => !x.IsDeleted && x.SupplierId == SupplierId)).Select(x => new { x.Id, Description = x.Code + " - " + x.Name1 }).ToDictionary(x => x.Id, x => x.Description);
                        }
                        else
                        {
                            _plantsComboItems = new Dictionary<int, string>();
                        }
                    }
                }

                return _plantsComboItems;
            }

            set
            {
                // Assigning null here, as SupplierId does, plus the notification makes bound combo
                // boxes read the getter again, which rebuilds the list.
                _plantsComboItems = value;
                NotifyPropertyChanged("PlantsComboItems");
            }
        }

        /// <summary>
        /// Ottiene le serie.
        /// </summary>
        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                // Loaded once and kept for the life of this view model; series added afterwards
                // only appear in a new instance.
                if (_seriesComboItems == null)
                {
                    using (SeriesModel seriesModel = new SeriesModel())
                    {
                        _seriesComboItems = seriesModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _seriesComboItems;
            }
        }

        /// <summary>
        /// Ottiene se le serie devono essere mostrate.
        /// </summary>
        public bool IsSeriesComboItemsVisible
        {
            get
            {
                return SeriesHelpers.HasSeries;
            }
        }

        /// <summary>
        /// Ottiene i filtri righe.
        /// </summary>
        public Dictionary<int, string> PurchaseOrderRowsEditableListFilterComboItems
        {
            get
            {
                if (_purchaseOrderRowsEditableListFilterComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only items of the combo box whose Description is the given key, keyed by
                        // Id. These ids are what _getWhereExpressions compares with
                        // PurchaseOrderRowFilterModel.OnlyOpen and OnlyClosed. Each label is
                        // resolved through App.Resources from the item's resource key.
                        _purchaseOrderRowsEditableListFilterComboItems = comboBoxItemModel
                            .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters", new List<string>
                            {
                                "ComboBox",
                            })
                            .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _purchaseOrderRowsEditableListFilterComboItems;
            }
        }

        /// <summary>
        /// Ottiene le categorie merceologiche.
        /// </summary>
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    using (ProductCategoryModel productCategoryModel = new ProductCategoryModel())
                    {
                        // Non-deleted categories keyed by Id, showing their plain Description.
                        _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _productCategoryComboItems;
            }
        }

        /// <summary>
        /// Ottiene le categorie.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (ProductGroupModel productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _productGroupComboItems;
            }
        }

        /// <summary>
        /// Ottiene i depositi.
        /// </summary>
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    // A short-lived context of its own, used only to collect the deposit ids that
                    // purchase orders refer to.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        using (DepositModel depositModel = new DepositModel())
                        {
                            // Loads the DepositId of every non-deleted purchase order into memory.
                            // Repeated ids are harmless because the list is only used for
                            // Contains.
                            List<int> purchaseDepositId = dbContext.PurchaseOrders
                                                                   .Where(x => !x.IsDeleted && x.DepositId != null)
                                                                   .Select(x => x.DepositId)
                                                                   .ToList();

                            // Contains on the in-memory list limits the result to deposits
                            // referenced by at least one purchase order.
                            _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted && purchaseDepositId.Contains(x.Id)).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                        }
                    }
                }

                return _depositComboItems;
            }
        }

        /// <summary>
        /// Ottiene il modello vista per la selezione dei gruppi e delle categorie merceologiche.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The getter and setter delegate pairs let the child view model read and write
                    // ProductGroupId, ProductCategoryId and ProductId here. A selection made there
                    // therefore changes the report filters and raises their notifications.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId, value => ProductCategoryId = value, () => ProductCategoryId, value => ProductId = value, () => ProductId, false, true, true, true);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Ottiene o imposta l'id della serie.
        /// </summary>
        public int? SeriesId
        {
            get
            {
                return _seriesId;
            }

            set
            {
                _seriesId = value;
                NotifyPropertyChanged("SeriesId");
            }
        }

        /// <summary>
        /// Ottiene o imposta l'id dell'articolo.
        /// </summary>
        public int? ProductId
        {
            get
            {
                return _productId;
            }

            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        /// <summary>
        /// Ottiene o imposta l'id del fornitore.
        /// </summary>
        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }

            set
            {
                _supplierId = value;
                // A plant is tied to a supplier, so a supplier change first clears the selected
                // plant and then drops the plant list so that it reloads for the new supplier.
                PlantId = default(int?);
                PlantsComboItems = null;
                NotifyPropertyChanged("SupplierId");
            }
        }

        /// <summary>
        /// Ottiene o imposta l'id dello stabilimento.
        /// </summary>
        public int? PlantId
        {
            get
            {
                return _plantId;
            }

            set
            {
                _plantId = value;
                NotifyPropertyChanged("PlantId");
            }
        }

        /// <summary>
        /// Ottiene o imposta l'id del deposito.
        /// </summary>
        public int? DepositId
        {
            get
            {
                return _depositId;
            }

            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        /// <summary>
        /// Ottiene o imposta l'id del centro di costo.
        /// </summary>
        public int? CostCenterId
        {
            get
            {
                return _costCenterId;
            }

            set
            {
                _costCenterId = value;
                NotifyPropertyChanged("CostCenterId");
            }
        }

        /// <summary>
        /// Ottiene o imposta la data di inizio.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }

            set
            {
                // A start after the current end is stored as null instead of the value. With
                // EndDate on 31 January, setting 5 February leaves StartDate null, while 10
                // January is kept. A null value also ends as null, because the lifted comparison
                // with a non-null end is false.
                _startDate = value <= EndDate || EndDate is null ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Ottiene o imposta la data di fine.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }

            set
            {
                // Same rule from the other side: an end before StartDate is stored as null.
                _endDate = value >= StartDate || StartDate is null ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// Ottiene o imposta la data di consegna di inizio.
        /// </summary>
        public DateTime? DeliveryStartDate
        {
            get
            {
                return _deliveryStartDate;
            }

            set
            {
                // Same range rule as StartDate, applied to the delivery window.
                _deliveryStartDate = value <= DeliveryEndDate || DeliveryEndDate is null ? value : null;
                NotifyPropertyChanged("DeliveryStartDate");
            }
        }

        /// <summary>
        /// Ottiene o imposta la data di consegna di fine.
        /// </summary>
        public DateTime? DeliveryEndDate
        {
            get
            {
                return _deliveryEndDate;
            }

            set
            {
                // An end before DeliveryStartDate is stored as null.
                _deliveryEndDate = value >= DeliveryStartDate || DeliveryStartDate is null ? value : null;
                NotifyPropertyChanged("DeliveryEndDate");
            }
        }

        /// <summary>
        /// Ottiene o imposta l'id della categoria merceologica.
        /// </summary>
        public int? ProductCategoryId
        {
            get
            {
                return _productCategoryId;
            }

            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }

        /// <summary>
        /// Ottiene o imposta l'id della categoria.
        /// </summary>
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }

            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        /// <summary>
        /// Ottiene o imposta il tipo di filtro per le righe degli ordini di acquisto.
        /// </summary>
        public int? PurchaseOrderRowsFilterId
        {
            get
            {
                return _purchaseOrderRowsFilterId;
            }

            set
            {
                _purchaseOrderRowsFilterId = value;
                NotifyPropertyChanged("PurchaseOrderRowsFilterId");
            }
        }

        /// <summary>
        /// Ottiene o imposta il numero documento.
        /// </summary>
        public string DocumentNumber
        {
            get
            {
                return _documentNumber;
            }
            set
            {
                _documentNumber = value;
                NotifyPropertyChanged("DocumentNumber");
            }
        }

        /// <summary>
        /// Ottiene o imposta il valore che stabilisce se aggiornare o meno tutte le righe mostrate.
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                // Applies the new state to every loaded row, overriding any individual checks. The
                // collection notification afterwards lets bindings refresh.
                _selectAll = value;

                foreach (PurchaseOrderRowModel purchaseOrderRowModel in PurchaseOrderRowModels)
                {
                    if (value)
                    {
                        purchaseOrderRowModel.IsChecked = true;
                    }
                    else
                    {
                        purchaseOrderRowModel.IsChecked = false;
                    }
                }

                NotifyPropertyChanged("SelectAll");
                NotifyPropertyChanged("PurchaseOrderRowModels");
            }
        }

        /// <summary>
        /// Ottiene o imposta il valore che determina se mostrare solo le righe contenenti promemoria
        /// </summary>
        public bool ShouldSeeOnlyRowsWithReminders
        {
            get
            {
                return _shouldSeeOnlyRowsWithReminders;
            }
            set
            {
                _shouldSeeOnlyRowsWithReminders = value;
                NotifyPropertyChanged("ShouldSeeOnlyRowsWithReminders");
            }
        }

        /// <summary>
        /// Ottiene il comando per la creazione del report.
        /// </summary>
        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    // CanCreateReport comes from the base class and decides when the command is
                    // enabled.
                    _createReportCommand = new DelegateCommand(param => CreateReport(), param => CanCreateReport());
                }

                return _createReportCommand;
            }
        }

        /// <summary>
        /// Ottiene il comando per l'esportazione delle notifiche relative agli ordini.
        /// </summary>
        public DelegateCommand ExportRemindCommand
        {
            get
            {
                if (_exportRemindCommand == null)
                {
                    // Enabled only while at least one loaded row is checked;
                    // OnValidationTickElapsed keeps this state refreshed.
                    _exportRemindCommand = new DelegateCommand(param => ExportRemind(), param => CanExportRemind());
                }

                return _exportRemindCommand;
            }
        }

        /// <summary>
        /// Ottiene il comando per aumentare la data di consegna del giorno successivo.
        /// </summary>
        public DelegateCommand IncreaseShippingDateCommand
        {
            get
            {
                if (_increaseShippingDateCommand == null)
                {
                    // The same command parameter goes to IncreaseShippingDate. A row model moves
                    // only that row; any other parameter moves all checked rows.
                    _increaseShippingDateCommand = new DelegateCommand(param => IncreaseShippingDate(param), param => CanEditShippingDate(param as PurchaseOrderRowModel));
                }

                return _increaseShippingDateCommand;
            }
        }

        /// <summary>
        /// Ottiene il comando per diminuire la data di consegna del giorno precedente.
        /// </summary>
        public DelegateCommand DecreaseShippingDateCommand
        {
            get
            {
                if (_decreaseShippingDateCommand == null)
                {
                    _decreaseShippingDateCommand = new DelegateCommand(param => DecreaseShippingDate(param), param => CanEditShippingDate(param as PurchaseOrderRowModel));
                }

                return _decreaseShippingDateCommand;
            }
        }

        /// <summary>
        /// Ottiene i template Crystal disponibili.
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();

                    // Each template is offered only if its .rpt file exists under the client
                    // templates folder when the list is first built. Later file changes are not
                    // seen because the list is cached.
                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PurchaseOrderRowsReport\PurchaseOrderRowsReportCrystal.rpt"))
                    {
                        // The template stores its path relative to the templates folder and uses
                        // id 1; the second file gets id 2.
                        CrystalTemplate purchaseOrderRowsReportCrystalTemplate = new CrystalTemplate(1, "Template 1", string.Empty, @"PurchaseOrderRowsReport\PurchaseOrderRowsReportCrystal.rpt");
                        _crystalTemplates.Add(purchaseOrderRowsReportCrystalTemplate);
                    }

                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PurchaseOrderRowsReport\PurchaseOrderRowsReportCrystal2.rpt"))
                    {
                        CrystalTemplate purchaseOrderRowsReportCrystalTemplate = new CrystalTemplate(2, "Template 2", string.Empty, @"PurchaseOrderRowsReport\PurchaseOrderRowsReportCrystal2.rpt");
                        _crystalTemplates.Add(purchaseOrderRowsReportCrystalTemplate);
                    }
                }

                return _crystalTemplates;
            }
        }

        #endregion

        /// <summary>
        /// Nothing to set up here: lookups are built lazily by their getters, and rows and totals
        /// by CreateReport.
        /// </summary>
        public PurchaseOrderRowsReportViewModel()
        {
        }

        /// <summary>
        /// Ottiene o imposta la collezione delle righe degli ordini di acquisto da stampare.
        /// </summary>
        public ObservableCollection<PurchaseOrderRowModel> PurchaseOrderRowModels
        {
            get
            {
                return _purchaseOrderRowModels;
            }

            set
            {
                _purchaseOrderRowModels = value;
                NotifyPropertyChanged("PurchaseOrderRowModels");
            }
        }

        /// <summary>
        /// Ottiene o imposta la lista delle quantità totali.
        /// </summary>
        public Dictionary<string, TotalItem> Totals
        {
            get
            {
                return _totals;
            }

            set
            {
                // No change notification is raised. New totals reach the screen because
                // CreateReport recreates the DynamicList afterwards.
                _totals = value;
            }
        }

        #region Methods

        /// <summary>
        /// Crea una stampa.
        /// </summary>
        public override void CreateReport()
        {
            // Dropping the current list first clears the previous results from the screen while
            // the new query runs.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            // StartReport comes from the base class and is paired with StopReport on both the
            // success and the failure path.
            StartReport();

            // Rows are gathered into a local collection and published to PurchaseOrderRowModels
            // only after the query and totals succeed, so a failure leaves the previous rows in
            // place.
            var purchaseOrderRowModels = new ObservableCollection<PurchaseOrderRowModel>();

            // The query runs on a pool thread and CreateReport returns at once. UI work later goes
            // back through the dispatcher.
            Task.Run(() =>
            {
                try
                {
                    // The context lives only for the loop and the totals; the entities keep the
                    // navigation data loaded by the Include paths in _getQuery.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var query = _getQuery(dbContext);

                        // Enumerating executes the query, reading the filter properties as they
                        // stand at this moment.
                        foreach (var purchaseOrderRow in query)
                        {
                            var purchaseOrderRowModel = new PurchaseOrderRowModel(purchaseOrderRow);
                            purchaseOrderRowModels.Add(purchaseOrderRowModel);
                        }

                        // Rows are grouped by their product's group, and each total sums that
                        // group's rows: two rows with MainQuantity 10 and 5 give 15. Unit codes
                        // and PriceDecimalsNumber are read from the group itself. Groups are keyed
                        // by description, so two groups sharing one would make ToDictionary throw
                        // and end in the catch below.
                        Totals = purchaseOrderRowModels.GroupBy(x => x.Entity.Product.ProductGroupId)
                                                       .ToDictionary(x => dbContext.ProductGroups.Find(x.Key).Description,
                                                                     x => new TotalItem
                                                                     {
                                                                         MainQuantity = x.Sum(a => a.Entity.MainQuantity),
                                                                         DeliveredQuantity = x.Sum(d => d.Delivered),
                                                                         AlternativeQuantity = x.Sum(e => e.Entity.AlternativeQuantity),
                                                                         AlternativeDeliveredQuantity = x.Sum(f => f.AlternativeDelivered),
                                                                         UnitCode = dbContext.ProductGroups.Include(x => x.MainMeasureUnit).FirstOrDefault(y => y.Id == x.Key).MainMeasureUnit.Code,
                                                                         AlternativeUnitCode = dbContext.ProductGroups.Include(x => x.AlternativeMeasureUnit).FirstOrDefault(y => y.Id == x.Key).AlternativeMeasureUnit.Code,
                                                                         PriceDecimalsNumber = dbContext.ProductGroups.FirstOrDefault(y => y.Id == x.Key).PriceDecimalsNumber,
                                                                     });
                    }
                }
                catch (Exception ex)
                {
                    // Failure path: stops the report state, resets the cursor and shows the error
                    // on the UI thread, then returns before any rows are published.
                    StopReport();
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Mouse.OverrideCursor = null;
                        MessageBox.Show(ex.Message);
                    }));
                    return;
                }

                // Assigned from the background thread; the new list view is created afterwards on
                // the dispatcher.
                PurchaseOrderRowModels = purchaseOrderRowModels;
                StopReport();

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // A fresh dynamic list bound to this view model shows PurchaseOrderRowModels
                    // and Totals. Excel export is re-evaluated because CanExportExcel depends on
                    // the new rows.
                    DynamicList = new PurchaseOrderRowsReportDynamicList() { DataContext = this };
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                }));
            });
        }

        /// <summary>
        /// False before any report has loaded; afterwards true as soon as any row is checked.
        /// </summary>
        private bool CanExportRemind()
        {
            if (PurchaseOrderRowModels != null)
            {
                return PurchaseOrderRowModels.Any(x => x.IsChecked);
            }

            return false;
        }

        /// <summary>
        /// Dispone un array di modelli ordine di acquisto.
        /// </summary>
        /// <param name="purchaseOrderRowModels">L'array originale di modelli ordine di acquisto.</param>
        /// <param name="onlyCheckedElements">Valore booleano che sstabilisce di prendere solo gli elementi che sono stati precedentemente segnati.</param>
        /// <returns></returns>
        public static ObservableCollection<PurchaseOrderReportModel> SortDataSource(List<PurchaseOrderRowModel> purchaseOrderRowModels, bool onlyCheckedElements = true)
        {
            // Builds one report model per supplier. For example, checked rows A and C of supplier
            // 3 and B of supplier 7 give two models: one holding A and C, the other holding B.
            ObservableCollection<PurchaseOrderReportModel> purchaseOrderReportModels = new ObservableCollection<PurchaseOrderReportModel>();
            // With onlyCheckedElements false, the IsChecked condition is bypassed and every row
            // counts.
            var supplierIds = purchaseOrderRowModels.Where(x => !onlyCheckedElements || x.IsChecked).Select(x => x.Entity.PurchaseOrder.SupplierId).Distinct().ToList();

            foreach (var supplierId in supplierIds)
            {
                // Each model wraps a new empty PurchaseOrder; its content is the row list plus the
                // Supplier set below.
                var purchaseOrderReportModel = new PurchaseOrderReportModel(new PurchaseOrderModel(new PurchaseOrder()))
                {
                    PurchaseOrderRowModels = new ObservableCollection<PurchaseOrderRowModel>(purchaseOrderRowModels.Where(x => (!onlyCheckedElements || x.IsChecked) && x.Entity.PurchaseOrder.SupplierId == supplierId).ToList())
                };

                // First cannot fail here, because every supplier id came from at least one row
                // that passes the same filter.
                purchaseOrderReportModel.Supplier = purchaseOrderReportModel.PurchaseOrderRowModels.First().Entity.PurchaseOrder.Supplier;
                purchaseOrderReportModels.Add(purchaseOrderReportModel);
            }

            return purchaseOrderReportModels;
        }

        /// <summary>
        /// Esporta le notifiche per i fornitori.
        /// </summary>
        /// <returns></returns>
        public async Task ExportRemind()
        {
            ProgressDialogController loader = null;
            try
            {
                // Indeterminate progress dialog on the main window, closed on success or in the
                // catch.
                loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
                loader.SetIndeterminate();

                List<string> generatedFilePaths = new List<string>();
                // Rows are already restricted to checked ones here, so SortDataSource's own check
                // changes nothing.
                var data = new ObservableCollection<PurchaseOrderReportModel>(SortDataSource(PurchaseOrderRowModels.Where(x => x.IsChecked).ToList()));

                foreach (var purchaseOrderReportModel in data)
                {
                    var pdfExporter = new PdfExporter<PurchaseOrder>()
                    {
                        DataSource = purchaseOrderReportModel,
                    };

                    PdfTemplate pdfTemplate;

                    using (PdfTemplateModel pdfTemplateModel = new PdfTemplateModel())
                    {
                        // Template whose type combo item is named PurchaseOrderRemind; it is
                        // looked up again for each supplier.
                        pdfTemplate = pdfTemplateModel.GetEntities(x => x.TypeIdComboBoxItem.Name == "PurchaseOrderRemind", new List<string>
                        {
                            "TypeIdComboBoxItem",
                        }).FirstOrDefault();
                    }

                    PdfTemplateModel pdfTemplateModelforEport = new PdfTemplateModel(pdfTemplate);
                    // Exports the supplier's PDF and keeps the returned path for StartAll below.
                    generatedFilePaths.Add(await Exporter.ExportTask(pdfExporter, pdfTemplateModelforEport, null, null, new Progress<int>(), false, true));

                    // One reminder per exported row, stamped with the current time and the session
                    // user, or 0 when there is no session.
                    foreach (var prm in purchaseOrderReportModel.PurchaseOrderRowModels)
                    {
                        var reminder = new PurchaseOrderRowReminder();
                        reminder.PurchaseOrderRowId = prm.Entity.Id;
                        reminder.Date = DateTime.Now;
                        reminder.UserId = SessionHandler.CurrentSession?.UserId ?? 0;

                        // Added to the base DbContext but not saved yet.
                        DbContext.PurchaseOrderRowReminders.Add(reminder);
                    }
                }

                // A single save after every supplier's export, so an exception during any export
                // jumps to the catch before the reminders are written.
                DbContext.SaveChanges();
                await loader.CloseAsync();

                // Generated paths are handed to StartAll only after the dialog has closed.
                generatedFilePaths.StartAll();
            }
            catch (Exception ex)
            {
                // The dialog may never have opened if ShowProgressAsync itself threw, hence the
                // null and IsOpen checks.
                if (loader != null && loader.IsOpen)
                {
                    await loader.CloseAsync();
                }

                await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, string.Empty, ex.Message);
            }
        }

        /// <summary>
        /// Verifica che se possibile esportare in Excel.
        /// </summary>
        /// <returns></returns>
        public override bool CanExportExcel()
        {
            // True only after a report has produced at least one row.
            return PurchaseOrderRowModels != null && PurchaseOrderRowModels.Count > 0;
        }

        /// <summary>
        /// Esporta in Excel.
        /// </summary>
        public async override void ExportExcel()
        {
            // A new context whose unexecuted query is given to the export view model, so the
            // filters are read when that view model runs it. The context is disposed once
            // OpenWindowDialog returns.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DynaExportWindow dynaExportWindow = new DynaExportWindow(new PurchaseOrderRowsReportExportViewModel(_getQuery(dbContext)));
                WindowsManager.OpenWindowDialog(dynaExportWindow, Window, "EXPORT EXCEL");
            }
        }

        /// <summary>
        /// Verifica che se possibile esportare in Crystal.
        /// </summary>
        /// <returns></returns>
        public override bool CanExportCrystal()
        {
            // Enabled only when at least one template file was found.
            return CrystalTemplates.Any();
        }

        /// <summary>
        /// Esporta in Crystal.
        /// </summary>
        public async override void ExportCrystal()
        {
            // GetCrystalTemplatePath comes from the base class; an empty or null result opens
            // nothing.
            string crystalTemplatePath = await GetCrystalTemplatePath();

            if (!string.IsNullOrEmpty(crystalTemplatePath))
            {
                // The viewer receives the filter values rather than the loaded rows, so it works
                // from the filters as they are at this moment.
                PurchaseOrderRowsReportCrystalViewerViewModel purchaseOrderRowsReportCrystalViewerViewModel = new PurchaseOrderRowsReportCrystalViewerViewModel(crystalTemplatePath, ProductId, SupplierId, CostCenterId, StartDate, EndDate, DeliveryStartDate, DeliveryEndDate, ProductCategoryId, ProductGroupId, PurchaseOrderRowsFilterId, DocumentNumber, ShouldSeeOnlyRowsWithReminders);
                WindowsManager.OpenWindow(new CrystalViewerWindow(purchaseOrderRowsReportCrystalViewerViewModel)
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Maximized,
                }, "Crystals.PurchaseOrderRowsReport.Description");
            }
        }

        /// <summary>
        /// Determina se un modello è modificabile.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool CanEditShippingDate(object param)
        {
            // Every path returns true, so both shipping-date commands stay enabled for any
            // parameter, including null.
            if (param is PurchaseOrderRowModel)
            {
                if (param is PurchaseOrderRowModel)
                {
                    return true;
                }

                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Aumenta la data di consegna.
        /// </summary>
        /// <param name="param"></param>
        private void IncreaseShippingDate(object param)
        {
            if (param is PurchaseOrderRowModel)
            {
                // Moves this row's report delivery date by one day, e.g. 10 March becomes 11
                // March, and notifies the row so that its cell refreshes.
                PurchaseOrderRowModel purchaseOrderRowModel = param as PurchaseOrderRowModel;
                purchaseOrderRowModel.DeliveryDateReport = purchaseOrderRowModel.DeliveryDateReport.AddDays(1);
                purchaseOrderRowModel.NotifyPropertyChanged(nameof(PurchaseOrderRowModel.DeliveryDateReport));
                NotifyPropertyChanged("PurchaseOrderRowModels");
            }
            else
            {
                // Without a row parameter, each checked row is moved one day by calling this
                // method with that row.
                IEnumerable<PurchaseOrderRowModel> purchaseOrderRowsModel = PurchaseOrderRowModels.Where(x => x.IsChecked);

                foreach (var purchaseOrderRowModel in purchaseOrderRowsModel)
                {
                    IncreaseShippingDate(purchaseOrderRowModel);
                }
            }
        }

        /// <summary>
        /// Diminuisce la data di consegna.
        /// </summary>
        /// <param name="param"></param>
        private void DecreaseShippingDate(object param)
        {
            if (param is PurchaseOrderRowModel)
            {
                PurchaseOrderRowModel purchaseOrderRowModel = param as PurchaseOrderRowModel;
                // Moves the date back one day; DateTime.AddDays handles month and year boundaries,
                // so 1 March becomes the last day of February.
                purchaseOrderRowModel.DeliveryDateReport = purchaseOrderRowModel.DeliveryDateReport.AddDays(-1);
                purchaseOrderRowModel.NotifyPropertyChanged(nameof(PurchaseOrderRowModel.DeliveryDateReport));
                NotifyPropertyChanged("PurchaseOrderRowModels");
            }
            else
            {
                // Without a row parameter, each checked row is moved back one day by calling this
                // method with that row.
                IEnumerable<PurchaseOrderRowModel> purchaseOrderRowsModel = PurchaseOrderRowModels.Where(x => x.IsChecked);

                foreach (var purchaseOrderRowModel in purchaseOrderRowsModel)
                {
                    DecreaseShippingDate(purchaseOrderRowModel);
                }
            }
        }

        /// <summary>
        /// Metodo eseguito allo scadere del tick di validazione.
        /// </summary>
        /// <returns>Il task della validazione di base.</returns>
        public override Task OnValidationTickElapsed()
        {
            // Re-evaluates CanExportRemind on each validation tick, so the command follows rows
            // being checked or unchecked before the base handling runs.
            ExportRemindCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        private List<Expression<Func<PurchaseOrderRow, bool>>> _getWhereExpressions(ErpDatabaseContainer dbContext)
        {
            // Conditions are returned separately, and _getQuery applies them one by one with
            // Where, so they combine with AND.
            var whereExpressions = new List<Expression<Func<PurchaseOrderRow, bool>>>();
            // Soft-deleted rows are excluded in every case.
            whereExpressions.Add(x => !x.IsDeleted);

            // The lambdas capture this view model, so each filter value is read when the query
            // executes, not when the expression is added.
            if (!string.IsNullOrEmpty(DocumentNumber))
            {
                // Matches any document number that contains the typed text, e.g. "12" matches
                // "A120" and "12B".
                Expression<Func<PurchaseOrderRow, bool>> expr = entity => entity.PurchaseOrder.DocumentNumber.Contains(DocumentNumber);
                whereExpressions.Add(expr);
            }

            // Each id filter applies only when IsNullOrZero is false for that id; otherwise that
            // criterion stays open.
            if (!ProductId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.ProductId == ProductId);
            }

            if (!CostCenterId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.CostCenterId == CostCenterId);
            }

            if (!SupplierId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.PurchaseOrder.SupplierId == SupplierId);
            }

            if (!PlantId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.PurchaseOrder.PlantId == PlantId);
            }

            if (!DepositId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.PurchaseOrder.DepositId == DepositId);
            }

            if (!ProductCategoryId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.ProductCategoryId == ProductCategoryId);
            }

            if (!ProductGroupId.IsNullOrZero())
            {
                // The group is matched through the row's product, while the category is matched on
                // the row's own ProductCategoryId.
                whereExpressions.Add(x => x.Product.ProductGroupId == ProductGroupId);
            }

            if (!SeriesId.IsNullOrZero())
            {
                whereExpressions.Add(x => x.PurchaseOrder.SeriesId == SeriesId);
            }

            // Filter ids other than OnlyOpen and OnlyClosed add no condition, so both open and
            // closed rows are kept.
            if (PurchaseOrderRowsFilterId != null)
            {
                if (PurchaseOrderRowsFilterId == PurchaseOrderRowFilterModel.OnlyOpen)
                {
                    whereExpressions.Add(x => !x.IsClosed);
                }
                else if (PurchaseOrderRowsFilterId == PurchaseOrderRowFilterModel.OnlyClosed)
                {
                    whereExpressions.Add(x => x.IsClosed);
                }
            }

            // A start bound is added when there is no end or the range is not inverted. With start
            // on the 5th and end on the 1st of the same month, neither bound is added and document
            // dates stay unfiltered.
            if (StartDate is not null && ((EndDate is not null && StartDate <= EndDate) || EndDate is null))
            {
                whereExpressions.Add(x => x.PurchaseOrder.DocumentDate >= StartDate);
            }

            if (EndDate is not null && ((StartDate is not null && EndDate >= StartDate) || StartDate is null))
            {
                whereExpressions.Add(x => x.PurchaseOrder.DocumentDate <= EndDate);
            }

            // Same rule for the window on the row's DeliveryDate.
            if (DeliveryStartDate is not null && ((DeliveryEndDate is not null && DeliveryStartDate <= DeliveryEndDate) || DeliveryEndDate is null))
            {
                whereExpressions.Add(x => x.DeliveryDate >= DeliveryStartDate);
            }

            if (DeliveryEndDate is not null && ((DeliveryStartDate is not null && DeliveryEndDate >= DeliveryStartDate) || DeliveryStartDate is null))
            {
                whereExpressions.Add(x => x.DeliveryDate <= DeliveryEndDate);
            }

            if (ShouldSeeOnlyRowsWithReminders)
            {
                // Keeps rows with at least one non-deleted reminder, such as those written by
                // ExportRemind.
                whereExpressions.Add(x => x.PurchaseOrderRowReminders.Any(x => !x.IsDeleted));
            }

            return whereExpressions;
        }

        private IQueryable<PurchaseOrderRow> _getQuery(ErpDatabaseContainer dbContext)
        {
            var whereExpressions = _getWhereExpressions(dbContext);
            // Each string path eagerly loads a whole navigation chain with the rows; the first,
            // for example, loads order, supplier, city and province.
            var includers = new List<string>
            {
                "PurchaseOrder.Supplier.City.Province",
                "PurchaseOrder.TransportType",
                "PurchaseOrder.CarriageType",
                "PurchaseOrder.PaymentMethod",
                "PurchaseOrder.Deadline",
                "PurchaseOrder.Series",
                "PurchaseOrder.Deposit.City",
                "PurchaseOrder.PurchaseOrderReason",
                "Product.ProductGroup",
                "ProductCategory",
                "ProductionOrderRow.Order.Customer",
                "PurchaseOrderRowReminders",
                "MainMeasureUnit",
                "AlternativeMeasureUnit",
            };

            // Nothing runs here: each Include and Where only extends the expression, and execution
            // happens when the caller enumerates the result.
            var queryExpressionDelegate = dbContext.PurchaseOrderRows.AsQueryable();

            foreach (var includer in includers)
            {
                queryExpressionDelegate = queryExpressionDelegate.Include(includer);
            }

            foreach (var whereExpression in whereExpressions)
            {
                queryExpressionDelegate = queryExpressionDelegate.Where(whereExpression);
            }

            // Newest document date first; rows sharing a date are ordered by document number,
            // descending as text, so "9" comes before "10".
            queryExpressionDelegate = queryExpressionDelegate.OrderByDescending(x => x.PurchaseOrder.DocumentDate).ThenByDescending(x => x.PurchaseOrder.DocumentNumber);

            return queryExpressionDelegate;
        }

        # endregion
    }
}
