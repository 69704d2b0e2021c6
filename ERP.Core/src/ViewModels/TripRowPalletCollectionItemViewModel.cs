namespace ERP.Core.ViewModels
{
    using System;
    using System.Data.Entity;
    using System.Linq;
    using ERP.Core.Helpers;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.TripRowPallets;
    using ERP.Database;
    using ERP.Domain.Components.NotificationAlert;
    using static ERP.Domain.DatabaseContextManager;
    using Notification.Wpf;

    /// <summary>
    /// Class that represents the main view model for TripRowPalletCollectionItem.
    /// </summary>
    public class TripRowPalletCollectionItemViewModel : BaseCollectionItemViewModel<TripRowPalletModel, TripRowPallet>
    {
        /// <summary>
        /// The is pallet checked indicator.
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// The disposed indicator.
        /// </summary>
        private bool _disposedValue;

        /// <summary>
        /// The update properties data.
        /// </summary>
        public Action UpdatePropertiesData;

        /// <summary>
        /// Initializes a new instance of the <see cref="TripRowPalletCollectionItemViewModel"/> class.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="dbContext">The database context.</param>
        /// <param name="tripRowPalletsInnerEditableListViewModel">The inner editable list in which the TripRowPalletCollectionItemViewModel will be inserted.</param>
        /// <param name="model"> The TripRowPalletModel model.</param>
        /// <param name="updatePropertiesData">Function to update Pallets.</param>
        public TripRowPalletCollectionItemViewModel(TripRowPalletModel model, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow window, ErpDatabaseContainer dbContext, TripRowPalletsInnerEditableListViewModel tripRowPalletsInnerEditableListViewModel, Action updatePropertiesData = null)
            : base(model, window, dbContext, tripRowPalletsInnerEditableListViewModel)
        {
            UpdatePropertiesData = updatePropertiesData;

            // A pallet already attached to this trip row starts ticked, and the field is set
            // directly so no load or save runs during construction.
            if (((TripRowPalletsInnerEditableListViewModel)SourceInnerEditableListViewModel).TripRow.TripRowPallets.Contains(Model.Entity))
            {
                _isChecked = true;
            }
        }

        #region Facade

        /// <summary>
        /// Gets or sets a value indicating whether the pallet is checked.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                _isChecked = value;

                if (_isChecked)
                {
                    // A fresh context reads the committed state, so the check sees rows saved by
                    // other users rather than unsaved changes tracked in DbContext.
                    using (var ctx = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if the pallet row no longer exists.
                        var palletCurrent = ctx.Pallets.Where(x => x.Id == Model.Entity.PalletId).Include(x => x.Product.ProductGroup.Material).Include(x => x.DepositLocation).First();
                        // Another live, not deleted row on a trip row that is still open already
                        // holds this pallet; rows on closed trip rows and this row itself are
                        // ignored.
                        var palletIsAssociated = ctx.TripRowPallets.Any(x => x.PalletId == Model.Entity.PalletId && !x.IsDeleted && x.Id != Model.Entity.Id && !x.TripRow.IsClosed);

                        // A pallet that has been downloaded or is on another open trip row cannot
                        // be loaded here, so this item leaves the list instead of staying ticked.
                        if (palletCurrent.HasBeenDownloaded || palletIsAssociated)
                        {
                            int indexRemove = (SourceInnerEditableListViewModel as TripRowPalletsInnerEditableListViewModel).TripRowPalletCollectionItemViewModels.IndexOf(this);
                            (SourceInnerEditableListViewModel as TripRowPalletsInnerEditableListViewModel).TripRowPalletCollectionItemViewModels.Remove(this);

                            // Raised after the removal so the user sees why the pallet vanished
                            // from the list.
                            NotificationAlertManager.Send(Properties.Resources.Entities_Default_Properties_Error_Label, Properties.Resources.Entities_RowMaterialUsage_Properties_PalletUnloaded_Label, NotificationType.Error);
                            // The callback and the notification still run on this early return, so
                            // totals and the checkbox binding refresh even though nothing was
                            // loaded.
                            UpdatePropertiesData?.Invoke();
                            NotifyPropertyChanged(nameof(IsChecked));

                            return;
                        }
                    }

                    // Loading is saved straight away, so each tick is committed on its own and is
                    // not held back until the trip is saved.
                    Model.RowPalletLoad(DbContext, (SourceInnerEditableListViewModel as TripRowPalletsInnerEditableListViewModel).TripRow);
                    DbContext.SaveChanges();
                }
                else
                {
                    // Unloading may hand back a new TripRowPallet; when it does, this item is
                    // rebound to it so later ticks act on the current row.
                    TripRowPallet trpNew = Model.RowPalletUnload(DbContext, (SourceInnerEditableListViewModel as TripRowPalletsInnerEditableListViewModel).TripRow);

                    DbContext.SaveChanges();

                    if (trpNew != null)
                    {
                        Model = new TripRowPalletModel(trpNew);
                    }
                }

                // Runs after SaveChanges so the callback reads the committed pallet state.
                UpdatePropertiesData?.Invoke();
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // The base runs first on every call; the flag below only guards this class's own
            // cleanup from running twice.
            base.Dispose(disposing);
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Cleared first so a disposed item can no longer call back into its owner.
                    UpdatePropertiesData = null;

                    // dispose managed state (managed objects)
                    if (Model != null)
                    {
                        Model.Dispose();
                    }

                    // dispose managed state (managed objects)
                    if (SourceInnerEditableListViewModel != null)
                    {
                        // The shared list it sits in belongs to the trip row, which disposes it;
                        // this item only lets go of it.
                        SourceInnerEditableListViewModel = null;
                    }
                }

                _disposedValue = true;
            }
        }

        #endregion Facade
    }
}
