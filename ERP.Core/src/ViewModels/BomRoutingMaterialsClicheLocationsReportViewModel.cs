/*
 * Report that lists BOM routing materials whose product or stereo product belongs to the cliche
 * product type, optionally narrowed by customer and BOM status, and exports the rows to Excel.
 * CreateReport runs the database query on a background task, then returns to the UI dispatcher to
 * stop the report, rebind a new DynamicList and refresh the export command. Exporting is allowed
 * only when ModelsList has rows, and OnValidationTickElapsed keeps both commands' enabled state
 * current. The customer search and status list view models and the status combo items are created
 * lazily on first access.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BomRoutingMaterials.DynamicLists;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class BomRoutingMaterialsClicheLocationsReportViewModel : BaseReportViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        #region Properties

        #region View Models

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel {
            get {
                // Created on first read with the current Window; the setter lets the owner replace
                // it.
                if (_customersSearchListViewModel == null) {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
            set {
                _customersSearchListViewModel = value;
            }
        }

        private BomStatusEditableListViewModel _bomStatusEditableListViewModel;
        public BomStatusEditableListViewModel BomStatusEditableListViewModel {
            get {
                if (_bomStatusEditableListViewModel == null) {
                    _bomStatusEditableListViewModel = new BomStatusEditableListViewModel(false);
                }
                return _bomStatusEditableListViewModel;
            }
        }

        #endregion

        #region Combo Box

        private Dictionary<int, string> _bomStatusComboItems;
        public Dictionary<int, string> BomStatusComboItems {
            get {
                if (_bomStatusComboItems == null) {
                    using (var bomStatusController = new BomStatusModel()) {
                        // Built once and cached: only non-deleted statuses, with a null
                        // description stored as an empty string, keyed by status id.
                        _bomStatusComboItems = bomStatusController.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Description = x.Description ?? "" }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _bomStatusComboItems;
            }
        }

        #endregion

        private List<BomRoutingMaterialModel> _modelsList;
        public List<BomRoutingMaterialModel> ModelsList {
            get { return _modelsList; }
            set {
                _modelsList = value;
                NotifyPropertyChanged(nameof(ModelsList));
            }
        }

        private int? _customerId;
        public int? CustomerId {
            get { return _customerId; }
            set {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private int? _bomStatusId;
        public int? BomStatusId {
            get { return _bomStatusId; }
            set {
                _bomStatusId = value;
                NotifyPropertyChanged(nameof(BomStatusId));
            }
        }

        #endregion

        #region Commands

        private DelegateCommand _createReportCommand;
        public DelegateCommand CreateReportCommand => _createReportCommand ?? (_createReportCommand = new DelegateCommand((object param) =>
        {
            CreateReport();
        },
        (param) =>
        {
            return CanCreateReport();
        }
        ));

        #endregion

        #region Base Methods

        public BomRoutingMaterialsClicheLocationsReportViewModel() : base() { }

        #endregion

        #region Methods

        #region Commands Actions & Conditions

        public override void CreateReport() {
            // Clearing DynamicList before StartReport removes the previous grid while the new
            // query runs.
            DynamicList = null;
            StartReport();
            Task.Run(() => {
                // Reset at the start of the task, so if the query throws the export sees an empty
                // list and stays disabled.
                ModelsList = new List<BomRoutingMaterialModel>();
                try {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    var clicheProductTypeId = ProductGroupProductTypes.Cliche;
                    // The Include paths eager-load product, deposit location, BOM detail and
                    // customer reference data with each material; the base filter keeps
                    // non-deleted rows where either the product or the stereo product material is
                    // of the cliche type.
                    var items = context.BomRoutingMaterials.Include("Product.ProductGroup.Material").Include("Product.DepositLocation.Deposit")
                            .Include("StereoProduct.ProductGroup.Material").Include("StereoProduct.DepositLocation.Deposit")
                            .Include("BomRouting.BomComponents.Bom.BomDetail").Include("BomRouting.BomComponents.Bom.Product.ProductCustomerReferences")
                            .Where(x => !x.IsDeleted && (x.Product.ProductGroup.Material.ProductTypeId == clicheProductTypeId || x.StereoProduct.ProductGroup.Material.ProductTypeId == clicheProductTypeId));
                    // A null or zero CustomerId means no customer filter; otherwise a row matches
                    // when the BOM of the routing's first component belongs to that customer or
                    // its product has a non-deleted reference to that customer.
                    if (!CustomerId.IsNullOrZero()) {
                        items = items.Where(x => x.BomRouting.BomComponents.FirstOrDefault().Bom.CustomerId == CustomerId || x.BomRouting.BomComponents.FirstOrDefault().Bom.Product.ProductCustomerReferences.Any(x => !x.IsDeleted && x.CustomerId == CustomerId));
                    }
                    if (!BomStatusId.IsNullOrZero()) {
                        // Status is likewise checked only on the BOM of the routing's first
                        // component.
                        items = items.Where(x => x.BomRouting.BomComponents.FirstOrDefault().Bom.BomDetail.BomStatusId == BomStatusId);
                    }
                    // Sorting by BOM code happens in the database; ToList then materializes the
                    // entities and each one is wrapped in a BomRoutingMaterialModel in memory.
                    ModelsList = items.OrderBy(x => x.BomRouting.BomComponents.FirstOrDefault().Bom.Code).ToList().Select(x => new BomRoutingMaterialModel(x)).ToList();
                }
                } finally {
                // Run from finally so the UI always leaves the running state, even when the query
                // throws; Invoke blocks the task until the UI thread has rebuilt the list.
                Application.Current.Dispatcher.Invoke(() => {
                    StopReport();
                    DynamicList = new BomRoutingMaterialsClicheLocationsReportDynamicList { DataContext = this };
                    ExportExcelCommand.RaiseCanExecuteChanged();
                });
                }
            });
        }

        public override bool CanExportExcel() {
            // False when ModelsList is null or empty, e.g. before the first report or after a
            // failed query.
            return ModelsList?.Any() ?? false;
        }

        public override async void ExportExcel() {
            // The export view model receives the current ModelsList, and the window opens as a
            // dialog owned by this report's Window.
            var exportWindow = new DynaExportWindow(new BomRoutingMaterialsClicheLocationsReportExportViewModel(ModelsList));
            WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
        }

        /// <summary>
        /// Called on each validation tick; every RaiseCanExecuteChanged is dispatched to the UI
        /// thread so bound buttons update there.
        /// </summary>
        public override async Task OnValidationTickElapsed() {
            Application.Current.Dispatcher.Invoke(() => {
                CreateReportCommand.RaiseCanExecuteChanged();
            });
            Application.Current.Dispatcher.Invoke(() => {
                ExportExcelCommand.RaiseCanExecuteChanged();
            });
        }

        #endregion

        #endregion
    }
}
