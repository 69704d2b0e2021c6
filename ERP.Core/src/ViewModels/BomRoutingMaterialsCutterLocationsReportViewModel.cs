/*
 * Builds a report of cutter materials used in bom routings, optionally narrowed by customer and
 * bom status, and shows it in a dynamic list that can be exported to Excel. CreateReportCommand
 * runs CreateReport, which queries the database on a background task and fills ModelsList. It then
 * switches back to the UI dispatcher to stop the busy state and attach a new list control bound to
 * this view model. ModelsList is the shared state: the export check and the export window both
 * read it. The periodic validation tick refreshes both commands so that their enabled state
 * follows it.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BomRoutingMaterials.DynamicLists;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class BomRoutingMaterialsCutterLocationsReportViewModel : BaseReportViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        #region FIELDS

        private CustomersSearchListViewModel _customersSearchListViewModel;
        private BomStatusEditableListViewModel _bomStatusEditableListViewModel;
        private Dictionary<int, string> _bomStatusComboItems;

        private List<BomRoutingMaterialModel> _modelsList;

        private int? _customerId;
        private int? _bomStatusId;

        #endregion

        #region PROPERTIES

        #region Search Controls

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
        }

        public BomStatusEditableListViewModel BomStatusEditableListViewModel
        {
            get
            {
                if (_bomStatusEditableListViewModel == null)
                {
                    _bomStatusEditableListViewModel = new BomStatusEditableListViewModel(false);
                }
                return _bomStatusEditableListViewModel;
            }
        }

        /// <summary>
        /// Loaded once, on first read, from the bom statuses not marked deleted, and keyed by Id. A
        /// null description is stored as an empty string, so every value is a non-null string.
        /// Because the result is cached, later status changes are not seen by this view model.
        /// </summary>
        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (_bomStatusComboItems == null)
                {
                    using (BomStatusModel model = new BomStatusModel())
                    {
                        _bomStatusComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Description ?? "" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _bomStatusComboItems;
            }
        }

        #endregion

        #region Lists

        public List<BomRoutingMaterialModel> ModelsList
        {
            get => _modelsList;
            set
            {
                _modelsList = value;
                NotifyPropertyChanged(nameof(ModelsList));
            }
        }
        #endregion

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? BomStatusId
        {
            get => _bomStatusId;
            set
            {
                _bomStatusId = value;
                NotifyPropertyChanged(nameof(BomStatusId));
            }
        }

        #endregion

        #region COMMANDS
        private DelegateCommand _createReportCommand;
        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    _createReportCommand = new DelegateCommand(
                        param => CreateReport(),
                        param => CanCreateReport()
                        );
                }
                return _createReportCommand;
            }
        }


        #endregion

        public BomRoutingMaterialsCutterLocationsReportViewModel()
            : base()
        {

        }

        #region METHODS

        public override void CreateReport()
        {
            // Clearing the list first removes the previous result while the new query runs.
            DynamicList = null;
            StartReport();
            Task.Run(() =>
            {
                // Reset before querying so that, if the query throws, the export check sees an
                // empty list rather than the previous run's rows.
                ModelsList = new List<BomRoutingMaterialModel>();
                try
                {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var cutterProductTypeId = ProductGroupProductTypes.Cutter;
                    // The cast to DbQuery gives access to Entity Framework's string-path Include.
                    // It eager loads, in the same query, the product's group material and deposit
                    // location, and the routing's boms with their detail, product and customer
                    // references.
                    var query = ((System.Data.Entity.Infrastructure.DbQuery<BomRoutingMaterial>)context.BomRoutingMaterials)
                        .Include("Product.ProductGroup.Material")
                        .Include("Product.DepositLocation.Deposit")
                        .Include("BomRouting.BomComponents.Bom.BomDetail")
                        .Include("BomRouting.BomComponents.Bom.Product.ProductCustomerReferences")
                        .Where(x => !x.IsDeleted
                                    && x.Product.ProductGroup.Material.ProductTypeId == cutterProductTypeId
                    );

                    // Both optional filters look only at the first bom component of the routing,
                    // so a routing whose later components carry the customer or status is not
                    // matched. Each filter is skipped when IsNullOrZero holds for its id.
                    if (!CustomerId.IsNullOrZero())
                    {
                        query = query.Where(x => x.BomRouting.BomComponents.FirstOrDefault().Bom.CustomerId == CustomerId);
                    }

                    if (!BomStatusId.IsNullOrZero())
                    {
                        query = query.Where(x => x.BomRouting.BomComponents.FirstOrDefault().Bom.BomDetail.BomStatusId == BomStatusId);
                    }

                    // Filtering and sorting run in the database. ToList then loads the entities
                    // before each one is wrapped in a model, because a constructor call with
                    // arguments cannot be translated into the query.
                    ModelsList = query
                        .OrderBy(x => x.BomRouting.BomComponents.FirstOrDefault().Bom.Code)
                        .ToList()
                        .Select(x => new BomRoutingMaterialModel(x)).ToList();
                }
                }
                catch (System.Exception ex)
                {
                    // MessageBox must run on the UI thread, so the error is marshalled through the
                    // dispatcher. Execution then falls through to the block below, so the busy
                    // state is ended even after a failure.
                    Application.Current.Dispatcher.Invoke(() => MessageBox.Show(ex.Message));
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    StopReport();
                    // A fresh list control is built on each run and bound to this view model.
                    DynamicList = new BomRoutingMaterialsCutterLocationsReportDynamicList
                    {
                        DataContext = this
                    };
                    // Re-evaluates CanExportExcel as soon as ModelsList has been replaced, rather
                    // than waiting for the next validation tick.
                    ExportExcelCommand.RaiseCanExecuteChanged();
                });
            });
        }

        public override bool CanExportExcel()
        {
            // True only when ModelsList is non-null and holds at least one row. The == true turns
            // the null produced by ?. into false.
            return ModelsList?.Any() == true;
        }

        public override async void ExportExcel()
        {
            // Hands the current rows to the export view model's model-sequence constructor and
            // opens the export window as a dialog over this window.
            DynaExportWindow wnd = new DynaExportWindow(new BomRoutingMaterialsCutterLocationsReportExportViewModel(ModelsList));
            WindowsManager.OpenWindowDialog(wnd, Window, "EXPORT EXCEL");
        }

        public override async Task OnValidationTickElapsed()
        {
            // Each refresh is invoked on the UI dispatcher, so the CanExecuteChanged events reach
            // the bound controls on their own thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CreateReportCommand.RaiseCanExecuteChanged();
            });

            Application.Current.Dispatcher.Invoke(() =>
            {
                ExportExcelCommand.RaiseCanExecuteChanged();
            });
        }


        #endregion
    }
}
