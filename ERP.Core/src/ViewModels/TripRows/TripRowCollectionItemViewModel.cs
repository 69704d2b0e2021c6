/*
 * Wraps one trip row for a list: it keeps a selected row, lazily builds an editable list of that
 * row's pallets, and derives the loaded quantity, pallet count and cubic metres from the checked,
 * non-deleted pallets. Setting SelectedModel drops the cached pallet list so the next read
 * rebuilds it for the new row. The pallet list calls PalletSelectionChanged back so bindings
 * re-read the derived values. The owner fills ToleranceWarning by calling SetToleranceWarning with
 * a database context, and Dispose releases the pallet list, the selected row and each row in
 * TripRowModels.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.TripRowPallets;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.TripRows
{
    public class TripRowCollectionItemViewModel : BaseCollectionItemViewModel<TripRowModel, TripRow>
    {
        private TripRowModel _selectedModel;
        private string _toleranceWarning;
        private ObservableCollection<TripRowModel> _tripRowModels;

        public TripRowModel SelectedModel
        {
            get => _selectedModel;
            set
            {
                _selectedModel = value;
                IsEditing = true;
                // Clearing the cache makes the pallet list getter build a fresh list from the new
                // row's pallets on its next read.
                _tripRowPalletsInnerEditableListViewModel = null;
                NotifyPropertyChanged(nameof(SelectedModel));
                NotifyPropertyChanged(nameof(IsEditing));
                NotifyPropertyChanged(nameof(TripRowPalletsInnerEditableListViewModel));
            }
        }

        public decimal TotalPalletQuantity
        {
            get
            {
                // With no selected row the pallet list is null and the total is 0; otherwise only
                // checked pallets not flagged deleted are summed.
                if (TripRowPalletsInnerEditableListViewModel != null)
                    return TripRowPalletsInnerEditableListViewModel.TripRowPalletCollectionItemViewModels
                        .Where(x => x.Model.Entity.IsDeleted == false && x.IsChecked)
                        .Sum(x => x.Model.Entity.Quantity);
                return 0;
            }
        }

        /// <summary>
        /// True when the checked pallets hold less than the row's shipping quantity, e.g. 30 loaded
        /// against 40 to ship.
        /// </summary>
        public bool IsLess => TotalPalletQuantity < Model.Entity.ShippingQuantity;

        /// <summary>
        /// There is no null check here, so SelectedModel must be set for the pallet list to exist
        /// when this is read.
        /// </summary>
        public int CurrentUdcNumber => TripRowPalletsInnerEditableListViewModel.TripRowPalletCollectionItemViewModels
            .Where(x => x.Model.Entity.IsDeleted == false && x.IsChecked).Count();

        public decimal CurrentM3
        {
            get
            {
                // Each read opens and disposes its own context on the selected connection string
                // rather than using DbContext.
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The product comes from the sales order row first, then the production order
                    // row; if neither is found it stays 0 and the volume is 0.
                    var productId = 0;
                    if (SelectedModel != null && SelectedModel.DeliveryModel != null && SelectedModel.DeliveryModel.SalesOrderRowModel != null)
                        productId = SelectedModel.DeliveryModel.SalesOrderRowModel.Entity.ProductId;
                    else if (SelectedModel != null && SelectedModel.DeliveryModel != null && SelectedModel.DeliveryModel.ProductionOrderRowModel != null)
                        productId = SelectedModel.DeliveryModel.ProductionOrderRowModel.Entity.ProductId;

                    if (productId.IsNullOrZero() == false)
                    {
                        // Takes the first non-deleted BOM component of the product together with
                        // its routing, read without change tracking.
                        var bomComponent = dbContext.BomComponents.Include(nameof(BomRouting)).Where(x => x.ProductId == productId && x.IsDeleted == false).AsNoTracking()
                            .FirstOrDefault();

                        if (bomComponent != null)
                        {
                            // Dimensions are divided by 1000 to get metres, and a missing one
                            // counts as 0, which makes the volume 0. E.g. 1200, 800 and 1000 give
                            // 1.2 × 0.8 × 1.0 = 0.96 m³ per pallet, and with 5 checked pallets the
                            // result is 4.8.
                            var height = (bomComponent.BomRouting.PalletOverallHeight ?? 0) / 1000m;// metre
                            var width = (bomComponent.BomRouting.PalletOverallWidth ?? 0) / 1000m;// metre
                            var length = (bomComponent.BomRouting.PalletOverallLength ?? 0) / 1000m;// metre
                            var palletCmb = height * length * width;
                            return palletCmb * CurrentUdcNumber;
                        }
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Looks at the entity's pallet collection directly, so the checked state is not
        /// considered.
        /// </summary>
        public bool AreThereRelatedPallets => SelectedModel.Entity.TripRowPallets.Any();

        public string ToleranceWarning
        {
            get => _toleranceWarning;
            set
            {
                _toleranceWarning = value;
                NotifyPropertyChanged(nameof(ToleranceWarning));
            }
        }

        public async Task SetToleranceWarning(ErpDatabaseContainer dbContext)
        {
            ToleranceWarning = await _getToleranceWarning(dbContext);
        }

        /// <summary>
        /// If the delivery can be checked, the amount scheduled to send is worked out from the
        /// current checked total. The delivery is then tested against its tolerance, and when it is
        /// out of tolerance the message shows the permitted and current percentages to two
        /// decimals. Otherwise it returns null, which clears the warning.
        /// </summary>
        private async Task<string> _getToleranceWarning(ErpDatabaseContainer dbContext)
        {
            var canCheck = await ToleranceHelper.CanCheckDelivery(Model.Entity.DeliveryId, dbContext);
            if (canCheck)
            {
                var sent = await ToleranceHelper.GetTripRowScheduledToSend(Model.Entity.Id, Model.Entity.DeliveryId, TotalPalletQuantity, dbContext);
                var mightHaveToleranceWarning = await ToleranceHelper.HasDeliveryToleranceWarning(Model.Entity.DeliveryId, sent, dbContext, true);
                if (mightHaveToleranceWarning)
                {
                    ToleranceHelperItem warningItem =
                        await ToleranceHelper.GetDeliveryToleranceWarning(Model.Entity.DeliveryId, sent, dbContext);
                    return Resources.Entities_Delivery_Properties_LoadedOutTolerance_Label + ". " + string.Format(Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label,
                        warningItem.TolerancePercentage.ToString("N2"), warningItem.CurrentPercentage.ToString("N2"));
                }
            }

            return null;
        }

        public ObservableCollection<TripRowModel> TripRowModels
        {
            get => _tripRowModels;
            set
            {
                _tripRowModels = value;
                NotifyPropertyChanged(nameof(TripRowModels));
            }
        }

        public TripRowCollectionItemViewModel(TripRowModel model, DynaWindow window, ErpDatabaseContainer dbContext, TripModel tripModel, Action updatePropertiesData) : base(model, window, dbContext)
        {
            // The trip model is attached before SelectedModel is set.
            Model.TripModel = tripModel;
            SelectedModel = model;
            // This callback is handed to the pallet list when that list is built, so it only
            // reaches lists built after this assignment.
            UpdatePropertiesData = updatePropertiesData;
        }

        public bool IsEditing { get; set; }

        /// <summary>
        /// Declared with new, this field hides the base member of the same name, and it is the one
        /// passed to the pallet list.
        /// </summary>
        public new Action UpdatePropertiesData;

        private TripRowPalletsInnerEditableListViewModel _tripRowPalletsInnerEditableListViewModel;
        public TripRowPalletsInnerEditableListViewModel TripRowPalletsInnerEditableListViewModel
        {
            get
            {
                if (_tripRowPalletsInnerEditableListViewModel == null && SelectedModel != null)
                {
                    // Pallets are ordered by pallet sequence, then by id, and the first one
                    // becomes the list's selection.
                    _tripRowPalletsInnerEditableListViewModel = new TripRowPalletsInnerEditableListViewModel(
                            new ObservableCollection<TripRowPallet>(SelectedModel.Entity.TripRowPallets
                                .OrderBy(x => x.Pallet.Sequence).ThenBy(x => x.Id).ToList()), DbContext, SelectedModel.Entity, PalletSelectionChanged, UpdatePropertiesData);
                    if (_tripRowPalletsInnerEditableListViewModel.ModelsList.Any())
                    {
                        _tripRowPalletsInnerEditableListViewModel.SelectedModel = _tripRowPalletsInnerEditableListViewModel.ModelsList.First();
                    }

                    // The field is already assigned at this point, so reading the property here
                    // returns it without building the list again.
                    TripRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
                }

                return _tripRowPalletsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Passed to the pallet list as its selection callback, so a change to any checkbox
        /// re-announces the derived quantities.
        /// </summary>
        public void PalletSelectionChanged()
        {
            NotifyPropertyChanged(nameof(IsLess));
            NotifyPropertyChanged(nameof(TotalPalletQuantity));
            NotifyPropertyChanged(nameof(CurrentUdcNumber));
            NotifyPropertyChanged(nameof(AreThereRelatedPallets));
            TripRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            // The base is disposed first, and disposedValue makes later calls skip the cleanup
            // below.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_tripRowPalletsInnerEditableListViewModel != null)
                    {
                        _tripRowPalletsInnerEditableListViewModel.Dispose();
                        _tripRowPalletsInnerEditableListViewModel = null;
                    }
                    if (_selectedModel != null)
                    {
                        // The row is disposed through the property, but the field is cleared
                        // directly so the setter's side effects do not run.
                        SelectedModel.Dispose();
                        _selectedModel = null;
                    }
                    if(_tripRowModels != null)
                    {
                        // Each row in the collection is disposed before the reference is dropped.
                        foreach (var tripRow in TripRowModels)
                        {
                            tripRow.Dispose();
                        }
                        _tripRowModels = null;
                    }

                }
                disposedValue = true;
            }
        }

        #endregion
    }
}
