/*
 * Prepares the lookup data used to edit one machine parameter of an estimate: a quality search
 * list, a folding carton supplier search list, a folding carton product search list and a combo of
 * the machine's processings. The constructor stores the parameter and window, and
 * InitializeElements then builds all four on a thread-pool thread, each starting on the ids held
 * by the parameter's folding carton param. The supplier setter reads EstimateMachineParam, so the
 * parameter must be set before that setter runs. The supplier list is limited by default to
 * suppliers found in non-deleted folding carton quality catalogs, unless
 * ShowAllFoldingCartonQualitySuppliers is true. That flag is turned on automatically when the
 * parameter already points to a supplier outside that set.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Estimates.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.Estimates
{
    public class EstimateMachineParamsViewModel : BaseViewModel
    {
        #region Variables

        QualitiesDynaSearchListViewModel _qualitiesDynaSearchListViewModel;
        bool _showAllFoldingCartonQualitySuppliers;
        SuppliersDynaSearchListViewModel _foldingCartonQualitySuppliersDynaSearchListViewModel;
        Dictionary<int, string> _machineProcessingComboItems;
        ProductsDynaSearchListViewModel _foldingCartonProductsDynaSearchListViewModel;
        bool disposedValue;

        #endregion

        #region Properties

        public QualitiesDynaSearchListViewModel QualitiesDynaSearchListViewModel
        {
            get => _qualitiesDynaSearchListViewModel;
            set
            {
                // Runs on the dispatcher of the calling thread; the value must not be null,
                // because its Window is set right after the assignment.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _qualitiesDynaSearchListViewModel = value;
                    _qualitiesDynaSearchListViewModel.Window = Window;
                    NotifyPropertyChanged();

                }); 
            }
        }
        /// <summary>
        /// Read by the supplier filter expression each time that expression is evaluated, so
        /// changing this flag can widen or narrow the supplier list without adding a new filter.
        /// </summary>
        public bool ShowAllFoldingCartonQualitySuppliers
        {
            get => _showAllFoldingCartonQualitySuppliers;
            set
            {
                _showAllFoldingCartonQualitySuppliers = value;
                NotifyPropertyChanged();
            }
        }
        public SuppliersDynaSearchListViewModel FoldingCartonQualitySuppliersDynaSearchListViewModel
        {
            get => _foldingCartonQualitySuppliersDynaSearchListViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() => {
                    _foldingCartonQualitySuppliersDynaSearchListViewModel = value;
                    _foldingCartonQualitySuppliersDynaSearchListViewModel.Window = Window;

                    // The supplier ids are read once, when the setter runs, and are kept in the
                    // closure below. Catalog rows without a supplier are skipped, and Distinct
                    // removes repeated ids.
                    List<int> qualityCatalogSuppliers =
                        DbContext.QualityCatalogs
                                 .Where(x => !x.IsDeleted
                                             && x.SupplierId != null
                                             && x.Type == QualityType.FoldingCarton)
                                 .Select(x => x.SupplierId.Value)
                                 .Distinct()
                                 .ToList();

                    // Holds only when the folding carton param exists and its PurchaseSupplierId
                    // is neither null nor zero. A null param makes the ?. expression null, and
                    // null == true is false, so the .Value read below only happens for a real id.
                    // For example, with supplier 7 saved and catalog suppliers {3, 5}, the flag
                    // turns on so supplier 7 still shows.
                    if (!EstimateMachineParam.EstimateFoldingCartonParam?.PurchaseSupplierId.IsNullOrZero() == true
                        && !qualityCatalogSuppliers.Contains(EstimateMachineParam.EstimateFoldingCartonParam.PurchaseSupplierId.Value))
                    {
                        ShowAllFoldingCartonQualitySuppliers = true;
                    }

                    // Each assignment adds one more expression to the new instance's
                    // DefaultWhereExpressions, so assigning the same instance twice would add the
                    // filter twice.
                    _foldingCartonQualitySuppliersDynaSearchListViewModel.DefaultWhereExpressions
                                                                         .Add(x => ShowAllFoldingCartonQualitySuppliers || qualityCatalogSuppliers.Contains(x.Id));

                    NotifyPropertyChanged();

                });
            }
        }
        public Dictionary<int, string> MachineProcessingComboItems
        {
            get => _machineProcessingComboItems;
            set
            {
                // The value is only stored and announced; unlike the search list setters, this one
                // configures nothing.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _machineProcessingComboItems = value;
                    NotifyPropertyChanged();
                });
            }
        }
        public ProductsDynaSearchListViewModel FoldingCartonProductsDynaSearchListViewModel
        {
            get => _foldingCartonProductsDynaSearchListViewModel;
            set
            {
                Dispatcher.CurrentDispatcher.Invoke(() => {
                    _foldingCartonProductsDynaSearchListViewModel = value;
                    // The product list cannot add new products and shows only products of the
                    // folding carton type.
                    _foldingCartonProductsDynaSearchListViewModel.CanAddPermission = false;
                    // The type id is copied to a local first, so the filter expression captures
                    // that value.
                    int foldingCartonId = ProductGroupProductTypes.FoldingCarton;
                    _foldingCartonProductsDynaSearchListViewModel.DefaultWhereExpressions
                                                                 .Add(x => x.ProductTypeId == foldingCartonId);
                    _foldingCartonProductsDynaSearchListViewModel.Window = Window;
                    NotifyPropertyChanged();
                });
            }
        }

        public EstimateMachineParam EstimateMachineParam { get; set; }

        #endregion

        #region Constructor

        public EstimateMachineParamsViewModel(EstimateMachineParam estimateMachineParam,
                                              DynaWindow window) : base(false)
        {
            EstimateMachineParam = estimateMachineParam;
            Window = window;
        }

        #endregion

        #region Methods

        /// <summary>
        /// All four lookups are built on a thread-pool thread, and each setter runs there through
        /// its own dispatcher call. A missing id becomes 0. Only the quality list receives Window
        /// in its constructor; the other two get it from their setters.
        /// </summary>
        public async Task InitializeElements()
        {
            await Task.Run(async () =>
            {
                QualitiesDynaSearchListViewModel =
                    new QualitiesDynaSearchListViewModel(EstimateMachineParam.EstimateFoldingCartonParam?.ProductionQualityId ?? 0, Window);

                FoldingCartonQualitySuppliersDynaSearchListViewModel =
                    new SuppliersDynaSearchListViewModel(EstimateMachineParam.EstimateFoldingCartonParam?.PurchaseSupplierId ?? 0, null);

                FoldingCartonProductsDynaSearchListViewModel =
                    new ProductsDynaSearchListViewModel(EstimateMachineParam.EstimateFoldingCartonParam?.StockProductId ?? 0,
                                                        null, true);

                // The combo lists only non-deleted processings of this machine, keyed by Id with
                // text "Code - Description", so Code "C1" and Description "Cut" give "C1 - Cut".
                // ToDictionary throws if two rows share an Id.
                using (MachineProcessingModel machineProcessingModel = new MachineProcessingModel())
                {
                    MachineProcessingComboItems = machineProcessingModel.GetEntities(x => !x.IsDeleted && x.MachineId == EstimateMachineParam.MachineId)
                                                                        .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }
            });
        }

        #region Dispose

        #region IDisposable Support

        /// <summary>
        /// The base class is disposed first; the three search lists are disposed once, and
        /// disposedValue makes any later call a no-op.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    SafeDispose(ref _qualitiesDynaSearchListViewModel);
                    SafeDispose(ref _foldingCartonQualitySuppliersDynaSearchListViewModel);
                    SafeDispose(ref _foldingCartonProductsDynaSearchListViewModel);
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// The field is passed by ref so that it is set to null after it is disposed; fields that
        /// are already null are skipped.
        /// </summary>
        private void SafeDispose<T>(ref T disposable) where T : class, IDisposable
        {
            if (disposable != null)
            {
                disposable.Dispose();
                disposable = null;
            }
        }

        #endregion
        #endregion

        #endregion
    }
}
