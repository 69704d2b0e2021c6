/*
 * Backs a purchase-order-rows report screen. It holds the filter values the user picks, fills the
 * filter combo boxes from the database, and turns the filters into SQL text by replacing
 * placeholder lines in the report query. Choosing a supplier clears the plant filter and forces
 * the plant list to reload for that supplier. On the selected purchase orders it can export one
 * reminder PDF per supplier and log a reminder for each exported row, or set a new delivery date
 * on every row. A validation tick re-checks when those two commands may run.
 */
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.PurchaseOrderRowsReport;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaReports;
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.ViewModels.SuppliersView;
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
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using System.Transactions;

namespace ERP.Core.ViewModels.DynaReports
{
    public class PurchaseOrderRowsReportViewModel : BaseDynaReportViewModel
    {
        #region Attributes

        /// <summary>
        /// Created on first access with the window, so every binding to
        /// SuppliersDynaSearchListViewModel shares one instance.
        /// </summary>
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        private CostCentersDynaSearchListViewModel _costCentersDynaSearchListViewModel;

        /// <summary>
        /// Cached plant list for the current supplier; SupplierId sets it back to null so the next
        /// read reloads it.
        /// </summary>
        private Dictionary<int, string> _plantsComboItems;

        private Dictionary<int, string> _seriesComboItems;

        private Dictionary<int, string> _purchaseOrderRowsEditableListFilterComboItems;

        private Dictionary<int, string> _productCategoryComboItems;

        private Dictionary<int, string> _productGroupComboItems;

        private Dictionary<int, string> _depositComboItems;

        /// <summary>
        /// A null filter id means no filter: GetCustomQuery leaves the placeholder line as it is
        /// for null or zero.
        /// </summary>
        private int? _seriesId;

        private int? _productId;

        private int? _supplierId;

        private int? _plantId;

        private int? _depositId;

        private int? _costCenterId;

        /// <summary>
        /// The four date fields are kept in order by their setters: a start later than its end, or
        /// an end earlier than its start, is stored as null.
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
        /// When true, GetCustomQuery turns the reminder flag in the query from 0 to 1.
        /// </summary>
        private bool _shouldSeeOnlyRowsWithReminders;

        private DelegateCommand _exportRemindCommand;

        private DelegateCommand _editShippingDateCommand;

        /// <summary>
        /// Filled once from the template files found on disk and then reused.
        /// </summary>
        private List<CrystalTemplate> _crystalTemplates;

        #endregion

        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                if (_suppliersDynaSearchListViewModel == null)
                {
                    _suppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                }
                return _suppliersDynaSearchListViewModel;
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The child view model reads and writes the product group, category and
                    // product through these getter/setter pairs, so picks made there land in this
                    // class's filter properties and their change notifications.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel((i) => ProductGroupId = i, () => ProductGroupId, (i) => ProductCategoryId = i, () => ProductCategoryId, (i) => ProductId = i, () => ProductId);
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        public CostCentersDynaSearchListViewModel CostCentersDynaSearchListViewModel
        {
            get
            {
                if (_costCentersDynaSearchListViewModel == null)
                {
                    _costCentersDynaSearchListViewModel = new CostCentersDynaSearchListViewModel(Window);
                }
                return _costCentersDynaSearchListViewModel;
            }
        }

        public Dictionary<int, string> PlantsComboItems
        {
            get
            {
                if (_plantsComboItems == null)
                {
                    using PlantModel plantModel = new();
                    // IsNullOrZero treats both null and 0 as "no supplier". In that case the list
                    // stays empty, so no plant can be picked before a supplier is chosen.
                    if (!SupplierId.IsNullOrZero())
                    {
                        // Keeps only non-deleted plants that have a non-deleted link to the chosen
                        // supplier, shown as "Code - Name1". For example, supplier 7 lists only
                        // plants with a SupplierPlants row whose SupplierId is 7.
                        _plantsComboItems = plantModel.GetEntities(x => !x.IsDeleted && x.SupplierPlants.Any(x => !x.IsDeleted && x.SupplierId == SupplierId)).Select(x => new { x.Id, Name = $"{x.Code} - {x.Name1}" }).ToDictionary(x => x.Id, x => x.Name);
                    }
                    else
                    {
                        _plantsComboItems = new Dictionary<int, string>();
                    }
                }
                return _plantsComboItems;
            }
            set
            {
                _plantsComboItems = value;
                // Notifying after a null assignment makes the view read the getter again, which
                // rebuilds the list for the new supplier.
                NotifyPropertyChanged(nameof(PlantsComboItems));
            }
        }

        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using SeriesModel seriesModel = new();
                    // Entries show "Code - Description" keyed by the series id; ToDictionary
                    // relies on the ids being distinct.
                    _seriesComboItems = seriesModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(i => i.Id, i => i.Description);
                }
                return _seriesComboItems;
            }
        }

        public Dictionary<int, string> PurchaseOrderRowsEditableListFilterComboItems
        {
            get
            {
                if (_purchaseOrderRowsEditableListFilterComboItems == null)
                {
                    using ComboBoxItemModel comboBoxItemModel = new();
                    // Loads the items of the combo box whose Description is
                    // "PurchaseOrderRowsEditableListFilters". The ComboBox navigation is included
                    // so the filter on its Description can be checked, and each display name is
                    // looked up from the item's resource key in App.Resources.
                    _purchaseOrderRowsEditableListFilterComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters", new List<string> { nameof(ComboBoxItem.ComboBox) }).Select(x => new { x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(i => i.Id, i => i.Name);
                }
                return _purchaseOrderRowsEditableListFilterComboItems;
            }
        }

        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {

                if (_productCategoryComboItems == null)
                {
                    using ProductCategoryModel productCategoryModel = new();
                    _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(i => i.Id, i => i.Description);
                }
                return _productCategoryComboItems;
            }
        }

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using ProductGroupModel productGroupModel = new();
                    _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(i => i.Id, i => i.Description);
                }
                return _productGroupComboItems;
            }
        }

        public Dictionary<int, string> DepositComboItems
        {
            get
            {

                if (_depositComboItems == null)
                {
                    using ErpDatabaseContainer db = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    using DepositModel depositModel = new();
                    // Collects the deposit ids of non-deleted purchase orders. The list can repeat
                    // an id, which does no harm because it is only used with Contains.
                    List<int> purchaseDepositId = db.PurchaseOrders.Where(x => !x.IsDeleted && x.DepositId != null).Select(x => x.DepositId).ToList();
                    // Only deposits that at least one purchase order uses are offered, so picking
                    // any of them can match rows.
                    _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted && purchaseDepositId.Contains(x.Id)).Select(x => new { x.Id, x.Description }).ToDictionary(i => i.Id, i => i.Description);

                }
                return _depositComboItems;
            }
        }

        public bool IsSeriesComboItemsVisible
        {
            get
            {
                // The series combo is shown only when SeriesHelpers.HasSeries reports that series
                // are in use.
                return SeriesHelpers.HasSeries;
            }
        }

        public int? SeriesId
        {
            get
            {
                return _seriesId;
            }
            set
            {
                _seriesId = value;
                NotifyPropertyChanged(nameof(SeriesId));
            }
        }

        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }
            set
            {
                _supplierId = value;
                // The plant is cleared before the list reloads, so a plant belonging to the old
                // supplier can't stay selected with the new one.
                PlantId = null;
                // Setting null goes through the PlantsComboItems setter, which raises its change
                // notification and makes the view fetch the reloaded list.
                PlantsComboItems = null;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? PlantId
        {
            get
            {
                return _plantId;
            }
            set
            {
                _plantId = value;
                NotifyPropertyChanged(nameof(PlantId));
            }
        }

        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int? CostCenterId
        {
            get
            {
                return _costCenterId;
            }
            set
            {
                _costCenterId = value;
                NotifyPropertyChanged(nameof(CostCenterId));
            }
        }

        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // A lifted comparison with a null side is false, so a start is kept only when no
                // end is set or it is not after the end. For example, with an end on the 10th, a
                // start on the 15th is stored as null.
                _startDate = (value <= EndDate || EndDate == null) ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Mirrors StartDate: an end earlier than the current start is dropped to null, and
                // any end is kept when no start is set.
                _endDate = (value >= StartDate || StartDate == null) ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public DateTime? DeliveryStartDate
        {
            get
            {
                return _deliveryStartDate;
            }
            set
            {
                // Same ordering rule as StartDate, applied to the delivery date range.
                _deliveryStartDate = (value <= DeliveryEndDate || DeliveryEndDate == null) ? value : null;
                NotifyPropertyChanged(nameof(DeliveryStartDate));
            }
        }

        public DateTime? DeliveryEndDate
        {
            get
            {
                return _deliveryEndDate;
            }
            set
            {
                // Same ordering rule as EndDate, applied to the delivery date range.
                _deliveryEndDate = (value >= DeliveryStartDate || DeliveryStartDate == null) ? value : null;
                NotifyPropertyChanged(nameof(DeliveryEndDate));
            }
        }

        public int? ProductCategoryId
        {
            get
            {
                return _productCategoryId;
            }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? PurchaseOrderRowsFilterId
        {
            get
            {
                return _purchaseOrderRowsFilterId;
            }
            set
            {
                _purchaseOrderRowsFilterId = value;
                NotifyPropertyChanged(nameof(PurchaseOrderRowsFilterId));
            }
        }

        public string DocumentNumber
        {
            get
            {
                return _documentNumber;
            }
            set
            {
                _documentNumber = value;
                NotifyPropertyChanged(nameof(DocumentNumber));
            }
        }

        public bool ShouldSeeOnlyRowsWithReminders
        {
            get
            {
                return _shouldSeeOnlyRowsWithReminders;
            }
            set
            {
                _shouldSeeOnlyRowsWithReminders = value;
                NotifyPropertyChanged(nameof(ShouldSeeOnlyRowsWithReminders));
            }
        }

        //Comandos

        public DelegateCommand ExportRemindCommand
        {
            get
            {
                if (_exportRemindCommand == null)
                {
                    // Runs ExportRemind without awaiting the returned task; the button is enabled
                    // only when SelectedItems holds at least one item.
                    _exportRemindCommand = new DelegateCommand(o => ExportRemind(), canExecute: o => CanExportRemind());
                }
                return _exportRemindCommand;
            }
        }

        public DelegateCommand EditShippingDateCommand
        {
            get
            {
                if (_editShippingDateCommand == null)
                {
                    // Enabled under the same condition as the export command: at least one
                    // selected item.
                    _editShippingDateCommand = new DelegateCommand(o => EditShippingDate(), canExecute: o => CanEditShippingDate());
                }
                return _editShippingDateCommand;
            }
        }

        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();
                    // Each template appears only if its .rpt file exists under the client Crystal
                    // templates folder. If neither exists the list stays empty, and the result is
                    // cached, so a file added later is not picked up by this instance.
                    if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\PurchaseOrderRowsReport\\PurchaseOrderRowsReportCrystal.rpt"))
                    {
                        // Ids 1 and 2 are fixed per file, so the choice stays stable whether one
                        // or both files are present; the stored path is relative to the templates
                        // folder.
                        var crystalTemplate = new CrystalTemplate(1, "Template 1", string.Empty, "PurchaseOrderRowsReport\\PurchaseOrderRowsReportCrystal.rpt");
                        _crystalTemplates.Add(crystalTemplate);
                    }

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\PurchaseOrderRowsReport\\PurchaseOrderRowsReportCrystal2.rpt"))
                    {
                        var crystalTemplate = new CrystalTemplate(2, "Template 2", string.Empty, "PurchaseOrderRowsReport\\PurchaseOrderRowsReportCrystal2.rpt");
                        _crystalTemplates.Add(crystalTemplate);
                    }
                }
                return _crystalTemplates;
            }
        }

        public PurchaseOrderRowsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
            // The window actions get this view model as DataContext so their controls can bind to
            // ExportRemindCommand and EditShippingDateCommand.
            WindowActions = new PurchaseOrderRowsReportWindowActions() { DataContext = this };
        }

        public override string GetCustomQuery(string query)
        {
            var customQuery = new StringBuilder();
            customQuery.AppendLine(query);

            if (StartDate.HasValue)
            {
                // The date is written as dd-MM-yyyy, which is the layout SQL Server's CONVERT
                // style 105 reads, so the server does not depend on its own language or date
                // settings to parse it.
                customQuery.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (EndDate.HasValue)
            {
                customQuery.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (DeliveryStartDate.HasValue)
            {
                customQuery.Replace("SET @DeliveryStartDate = NULL", "SET @DeliveryStartDate = CONVERT(datetime, '" + (DeliveryStartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (DeliveryEndDate.HasValue)
            {
                customQuery.Replace("SET @DeliveryEndDate = NULL", "SET @DeliveryEndDate = CONVERT(datetime, '" + (DeliveryEndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            }

            if (!ProductId.IsNullOrZero())
            {
                // Ids are inlined as plain numbers. For example, ProductId 42 gives "SET
                // @ProductId = 42", and a ProductId of 0 leaves the NULL line untouched.
                customQuery.Replace("SET @ProductId = NULL", "SET @ProductId = " + ProductId.ToString());
            }

            if (!ProductGroupId.IsNullOrZero())
            {
                customQuery.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + ProductGroupId.ToString());
            }

            if (!ProductCategoryId.IsNullOrZero())
            {
                customQuery.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + ProductCategoryId.ToString());
            }

            if (!SupplierId.IsNullOrZero())
            {
                customQuery.Replace("SET @SupplierId = NULL", "SET @SupplierId = " + SupplierId.ToString());
            }

            if (!CostCenterId.IsNullOrZero())
            {
                customQuery.Replace("SET @CostCenterId = NULL", "SET @CostCenterId = " + CostCenterId.ToString());
            }

            if (!PlantId.IsNullOrZero())
            {
                customQuery.Replace("SET @PlantId = NULL", "SET @PlantId = " + PlantId.ToString());
            }

            if (!DepositId.IsNullOrZero())
            {
                customQuery.Replace("SET @DepositId = NULL", "SET @DepositId = " + DepositId.ToString());
            }

            if (!SeriesId.IsNullOrZero())
            {
                customQuery.Replace("SET @SeriesId = NULL", "SET @SeriesId = " + SeriesId.ToString());
            }

            if (!string.IsNullOrWhiteSpace(DocumentNumber))
            {
                // The number is put in quotes with every single quote doubled, so the value stays
                // one string literal. For example, AB'12 becomes 'AB''12'.
                customQuery.Replace("SET @DocumentNumber = NULL", "SET @DocumentNumber = '" + DocumentNumber.Replace("'", "''") + "'");
            }

            if (!PurchaseOrderRowsFilterId.IsNullOrZero())
            {
                customQuery.Replace("SET @PurchaseOrderRowsFilterId = NULL", "SET @PurchaseOrderRowsFilterId = " + PurchaseOrderRowsFilterId.ToString());
            }

            if (ShouldSeeOnlyRowsWithReminders)
            {
                // Only the true case needs a change, because the placeholder already sets the flag
                // to 0.
                customQuery.Replace("SET @ShouldSeeOnlyRowsWithReminders = 0", "SET @ShouldSeeOnlyRowsWithReminders = 1");
            }

            return customQuery.ToString();
        }

        public override bool ValidateFilter()
        {

            // No filter combination is rejected; every field is optional, and an unset field just
            // keeps its NULL placeholder.
            return true;
        }

        /// <summary>
        /// An async void override: the caller does not wait for it, and it returns without opening
        /// anything when no template path comes back.
        /// </summary>
        public override async void ExportCrystal()
        {
            string crystalTemplatePath = await GetCrystalTemplatePath();
            if (!string.IsNullOrEmpty(crystalTemplatePath))
            {
                // The viewer model gets the template path plus the current filter values listed
                // here, so the Crystal report is built from those selections.
                var viewerModel = new PurchaseOrderRowsReportCrystalViewerViewModel(crystalTemplatePath, ProductId, SupplierId, CostCenterId, StartDate, EndDate, DeliveryStartDate, DeliveryEndDate, ProductCategoryId, ProductGroupId, PurchaseOrderRowsFilterId, DocumentNumber, ShouldSeeOnlyRowsWithReminders);
                WindowsManager.OpenWindow(new CrystalViewerWindow(viewerModel)
                {
                    SizeToContent = System.Windows.SizeToContent.Manual,
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                    WindowState = System.Windows.WindowState.Maximized
                }, "Crystals.PurchaseOrderRowsReport.Description");
            }

        }

        public override Task OnValidationTickElapsed()
        {
            // The commands' enabled state depends on SelectedItems, which does not notify these
            // commands by itself, so each validation tick asks the UI to re-check CanExecute.
            ExportRemindCommand.RaiseCanExecuteChanged();
            EditShippingDateCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        private bool CanExportRemind()
        {
            return SelectedItems.Any();
        }

        /// <summary>
        /// Splits rows into one report model per supplier, with suppliers in the order they first
        /// appear. For example, rows for suppliers 7, 3, 7 give two models: supplier 7 with two
        /// rows, then supplier 3 with one. Every group has at least one row because its id was
        /// taken from the rows themselves, so First() has something to return.
        /// </summary>
        static ObservableCollection<PurchaseOrderReportModel> _sortDataSource(List<PurchaseOrderRowModel> purchaseOrderRowModels, bool onlyCheckedElements = true)
        {
            ObservableCollection<PurchaseOrderReportModel> sortedCollection = new ObservableCollection<PurchaseOrderReportModel>();

            foreach (int supplierId in purchaseOrderRowModels.Select(x => x.Entity.PurchaseOrder.SupplierId).Distinct().ToList())
            {
                // The wrapper holds an empty PurchaseOrder; only its PurchaseOrderRowModels and
                // Supplier are filled for the export.
                var rowsSortedBySupplier = new PurchaseOrderReportModel(new PurchaseOrderModel(new PurchaseOrder()));

                rowsSortedBySupplier.PurchaseOrderRowModels = new ObservableCollection<PurchaseOrderRowModel>(purchaseOrderRowModels.Where(x => x.Entity.PurchaseOrder.SupplierId == supplierId).ToList());
                rowsSortedBySupplier.Supplier = rowsSortedBySupplier.PurchaseOrderRowModels.First().Entity.PurchaseOrder.Supplier;

                sortedCollection.Add(rowsSortedBySupplier);
            }

            return sortedCollection;
        }

        public async Task ExportRemind()
        {
            // The progress dialog is attached to the application's main window, and that window
            // must be a MetroWindow.
            var loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);

            try
            {
                loader.SetIndeterminate();

                var generatedFilePaths = new List<string>();

                var purchaseOrderRowModels = new List<PurchaseOrderRowModel>();

                // SelectedItems holds purchase order ids as strings. int.Parse throws on any text
                // that is not a number, and that exception ends up in the catch below.
                List<int> purchaseOrderIds = SelectedItems.Select(x => int.Parse(x)).ToList();

                await Task.Run(async () =>
                {

                    // ToList runs the query first; each row is then reloaded by id through
                    // PurchaseOrderRowModel with its default includes, so the PDF can reach the
                    // PurchaseOrder and Supplier navigations.
                    purchaseOrderRowModels = DbContext.PurchaseOrderRows.Where(x => !x.IsDeleted && purchaseOrderIds.Contains(x.PurchaseOrderId)).ToList().Select(x => new PurchaseOrderRowModel(x.Id, DbContext, PurchaseOrderRowModel.DefaultIncludes)).ToList();

                    var collectionTest = new ObservableCollection<PurchaseOrderReportModel>(_sortDataSource(purchaseOrderRowModels));

                    foreach (var PDFToReport in collectionTest)
                    {
                        var exporter = new PdfExporter<PurchaseOrder>()
                        {
                            DataSource = PDFToReport

                        };

                        PdfTemplate pdfTemplate;
                        using (var pdfTemplateModel = new PdfTemplateModel())
                        {
                            // Takes the first template whose type item is named
                            // "PurchaseOrderRemind", including the type item so that name can be
                            // compared. The lookup is repeated for each supplier group.
                            pdfTemplate = pdfTemplateModel.GetEntities(x => x.TypeIdComboBoxItem.Name == "PurchaseOrderRemind", new List<string>() { nameof(PdfTemplate.TypeIdComboBoxItem) }).FirstOrDefault();
                        }

                        // Each supplier group becomes its own PDF, and its path is collected so
                        // the file can be opened once all exports are done.
                        var filePath = await Exporter.ExportTask(exporter, new PdfTemplateModel(pdfTemplate), null, null, new Progress<int>(), false, true);

                        generatedFilePaths.Add(filePath);

                        foreach (var item in PDFToReport.PurchaseOrderRowModels)
                        {
                            // One reminder is logged per exported row, stamped with the current
                            // local time and the session user, or 0 when there is no session.
                            var pRReminder = new PurchaseOrderRowReminder();
                            pRReminder.PurchaseOrderRowId = item.Entity.Id;
                            pRReminder.Date = DateTime.Now;
                            pRReminder.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
                            DbContext.PurchaseOrderRowReminders.Add(pRReminder);
                        }
                    }

                    // The reminders are only queued during the loop, and this single SaveChanges
                    // writes them all. If an export throws before this line, no reminder from this
                    // run is saved.
                    DbContext.SaveChanges();
                });

                await loader.CloseAsync();

                if (generatedFilePaths.Any())
                {
                    // Opens every generated file; clearing SelectedItems afterwards turns both
                    // commands off again at the next validation tick.
                    generatedFilePaths.StartAll();

                    SelectedItems = null;
                }
            }
            catch (Exception ex)
            {
                // The progress dialog is closed on failure as well; no files are opened and the
                // selection is kept.
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// A container that serves as the data source of one reminder PDF, holding one supplier and
        /// that supplier's rows. It is not backed by a table: GetEntity returns null and
        /// GetEntities returns an empty sequence.
        /// </summary>
        public class PurchaseOrderReportModel : BaseModel<PurchaseOrder, IGenericTable<ITableField>>
        {
            private ObservableCollection<PurchaseOrderRowModel> _purchaseOrderRowModels;
            private Supplier _supplier;
            private PurchaseOrderModel _purchaseOrderModel;

            public ObservableCollection<PurchaseOrderRowModel> PurchaseOrderRowModels
            {
                get { return _purchaseOrderRowModels; }
                set { _purchaseOrderRowModels = value; }
            }

            public Supplier Supplier
            {
                get { return _supplier; }
                set { _supplier = value; }
            }

            public PurchaseOrderModel PurchaseOrderModel
            {
                get { return _purchaseOrderModel; }
                set { _purchaseOrderModel = value; }
            }

            public PurchaseOrderReportModel(PurchaseOrderModel model)
            {
                // Starts with an empty collection so PurchaseOrderRowModels is never null, even
                // before _sortDataSource assigns the real rows.
                PurchaseOrderRowModels = new ObservableCollection<PurchaseOrderRowModel>();
                PurchaseOrderModel = model;
            }

            public override PurchaseOrder GetEntity(int id, IEnumerable<string> defaultIncludes = null)
            {
                return null;
            }

            public override IEnumerable<PurchaseOrder> GetEntities(Expression<Func<PurchaseOrder, bool>> predicate, IEnumerable<string> defaultIncludes = null)
            {
                return Enumerable.Empty<PurchaseOrder>();
            }
        }

        private bool CanEditShippingDate()
        {
            return SelectedItems.Any();
        }

        private async Task EditShippingDate()
        {
            var selectedDate = await DialogsManager.PromptSelectDate(false, DateTime.Today);
            // Stops when the prompt returns null or DateTime.MinValue, which both mean no date was
            // chosen; nothing is changed in that case.
            if (selectedDate == null || selectedDate.Value == DateTime.MinValue)
            {
                return;
            }

            List<int> purchaseOrderIds = SelectedItems.Select(x => int.Parse(x)).ToList();
            // This check comes before the progress dialog is shown, so an empty selection opens no
            // dialog at all.
            if (!purchaseOrderIds.Any())
            {
                return;
            }

            var loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();

            try
            {
                await Task.Run(() =>
                {
                    // Loads every non-deleted row of the selected purchase orders through the
                    // shared DbContext, so the change below applies to all rows of an order, not
                    // to single rows.
                    var purchaseOrderRowModels = DbContext.PurchaseOrderRows.Where(x => !x.IsDeleted && purchaseOrderIds.Contains(x.PurchaseOrderId)).ToList().Select(x => new PurchaseOrderRowModel(x.Id, DbContext, PurchaseOrderRowModel.DefaultIncludes)).ToList();
                    foreach (var purchaseOrderRow in purchaseOrderRowModels)
                    {
                        // Every row gets the same DeliveryDate; all the changes are written
                        // together by the SaveChanges call after the loop.
                        purchaseOrderRow.Entity.DeliveryDate = selectedDate.Value;
                    }
                    DbContext.SaveChanges();
                });

                await loader.CloseAsync();

                // The grid is rebuilt only after a successful save, so it shows the new delivery
                // dates.
                await BuildDataTable();
            }
            catch (Exception ex)
            {
                // On failure the dialog is closed and the table is not rebuilt, so the grid keeps
                // its earlier values.
                await loader.CloseAsync();
            }
        }
    }
}
