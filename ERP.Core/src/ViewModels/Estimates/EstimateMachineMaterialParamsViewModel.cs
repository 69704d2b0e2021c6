/*
 * Holds the view-model state for editing one machine material parameter: the parameter itself, its
 * window and a supplier search list that starts on the parameter's purchase supplier. The
 * constructor stores the parameter and window, and InitializeElements must then run before the
 * price selection dialog is used, because the dialog's callback reads the supplier search list.
 * OpenPriceSelection opens a price selection window for the same parameter instance. When that
 * dialog's callback runs, the supplier search list's selection is brought back in line with the
 * parameter's current PurchaseSupplierId.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Requirements;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Requirements;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ERP.Core.Interfaces;

namespace ERP.Core.ViewModels.Estimates
{
    public class EstimateMachineMaterialParamsViewModel : BaseViewModel
    {
        #region Variables

        /// <summary>
        /// Created lazily on the first read of PriceSelectionCommand and reused for every later
        /// read.
        /// </summary>
        DelegateCommand _priceSelectionCommand;
        SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        bool disposedValue;

        #endregion

        #region Properties

        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (_priceSelectionCommand == null)
                {
                    _priceSelectionCommand = new DelegateCommand(param => OpenPriceSelection(param),
                                                                 param => CanOpenPriceSelection(param));
                }

                return _priceSelectionCommand;
            }
        }

        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get => _suppliersDynaSearchListViewModel;
            set
            {
                // Dispatcher.CurrentDispatcher is the dispatcher of the thread doing the
                // assignment, so this body runs on whichever thread sets the property, including
                // the thread-pool thread used by InitializeElements.
                Dispatcher.CurrentDispatcher.Invoke(() => {
                    _suppliersDynaSearchListViewModel = value;
                    // The value must not be null, because its Window is set straight after the
                    // assignment; the list gets this view model's window and cannot add new
                    // suppliers.
                    _suppliersDynaSearchListViewModel.Window = Window;
                    _suppliersDynaSearchListViewModel.CanAddPermission = false;
                    NotifyPropertyChanged();
                });
            }
        }

        public EstimateMachineMaterialParam EstimateMachineMaterialParam { get; set; }

        #endregion

        #region Constructor

        public EstimateMachineMaterialParamsViewModel(EstimateMachineMaterialParam estimateMachineParam,
                                                      DynaWindow window) : base(false)
        {
            EstimateMachineMaterialParam = estimateMachineParam;
            Window = window;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The search list is built on a thread-pool thread, and a missing PurchaseSupplierId is
        /// passed as 0; the list's window is set by the property setter, not by the null
        /// constructor argument.
        /// </summary>
        public async Task InitializeElements()
        {
            await Task.Run(async () =>
            {
                SuppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(EstimateMachineMaterialParam.PurchaseSupplierId ?? 0, null);
            });
        }

        public bool CanOpenPriceSelection(object param)
        {
            return true;
        }

        public void OpenPriceSelection(object param)
        {
            // A null supplier id becomes 0 here, and GetValueOrDefault below turns a null carton
            // quality into 0 as well.
            int purchaseSupplierId = this.EstimateMachineMaterialParam.PurchaseSupplierId ?? 0;
            int qualityId = RequirementHelper.GetCartonQuality(this.EstimateMachineMaterialParam.ProductId, DbContext).GetValueOrDefault();

            // The parameter instance itself goes to the price selection view model, not a copy, so
            // the callback below compares against whatever PurchaseSupplierId the parameter holds
            // when it runs.
            RequirementPriceSelection priceSelectionUC =
                new RequirementPriceSelection
                {
                    DataContext = new RequirementPriceSelectionViewModel(EstimateMachineMaterialParam,
                                                                         purchaseSupplierId, qualityId)
                };

            Child window =
                new Child(priceSelectionUC)
                {
                    SizeToContent = SizeToContent.WidthAndHeight
                };

            WindowsManager.OpenWindowDialog(window, Window, "Orders.PriceSelection.Title.Label",
                () =>
                {
                    // Re-selects only when nothing is selected or the selected supplier's Id
                    // differs from the parameter's supplier, so an unchanged selection is left
                    // alone.
                    if (SuppliersDynaSearchListViewModel.SelectedModel == null
                        || SuppliersDynaSearchListViewModel.SelectedModel.Id != this.EstimateMachineMaterialParam.PurchaseSupplierId)
                    {
                        SuppliersDynaSearchListViewModel.SetSelectedModel(this.EstimateMachineMaterialParam.PurchaseSupplierId ?? 0);
                    }
                });
        }

        #region Dispose

        #region IDisposable Support
        /// <summary>
        /// The base class is disposed first; disposedValue makes a second call skip the search
        /// list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    SafeDispose(ref _suppliersDynaSearchListViewModel);
                }

                disposedValue = true;
            }
        }
        /// <summary>
        /// The field is passed by ref so that it is set to null after disposal; a null field is
        /// skipped, and a repeated call disposes nothing twice.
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
