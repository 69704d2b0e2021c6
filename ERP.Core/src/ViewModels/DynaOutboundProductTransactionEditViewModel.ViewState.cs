/*
 * Supplies view-state properties for the outbound product transaction editor. These cover recap
 * rows split by pallet-movement flags, the read-only decision and edit permissions. The pallet
 * movements inner list model is created on first access and is given the window once it has
 * loaded. Each refresh method clears a cached model and then raises change notifications, so that
 * bindings read the rebuilt values.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public partial class DynaOutboundProductTransactionEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// A new collection is built on every read, so changes to it never reach the recap; a row
        /// counts as a pallet movement if either flag is set.
        /// </summary>
        public ObservableCollection<DynaOutboundProductTransactionRowModel> DynaOutboundProductTransactionRowRecapPalletMovements => new(DynaOutboundProductTransactionRowRecap.Where(x => x.IsPalletMovement || x.IsPalletMovementTotal));
        /// <summary>
        /// This is the exact complement of the filter above, so each recap row lands in exactly one
        /// of the two lists.
        /// </summary>
        public ObservableCollection<DynaOutboundProductTransactionRowModel> DynaOutboundProductTransactionRowRecapNoPalletMovements => new(DynaOutboundProductTransactionRowRecap.Where(x => !x.IsPalletMovement && !x.IsPalletMovementTotal));

        public int PalletMovementsProductTransactionRowsCount =>
            Model.Entity.ProductTransactionRows.Count(x => x.IsPalletMovement && !x.IsDeleted);
        public bool IsView
        {
            get
            {
                // The setting is read on every access; when it is true, the sent-for-accounting
                // state also makes the document read-only.
                bool isStateIdSentForAccountingViewOnly = AppSettings.GetValue<bool>("ManufacturingInformations.IsStateIdSentForAccountingViewOnly");
                if (isStateIdSentForAccountingViewOnly)
                {
                    return IsOpenedInView || Model.IsStateIdSentForAccounting || Model.IsStateIdWaitingForAccounting || Model.IsStateIdAccounted ||
                           Core.Components.ProductsValues.ProductsValues.IsDateBlocked(Model.Entity.DocumentDate);
                }

                return IsOpenedInView || Model.IsStateIdWaitingForAccounting || Model.IsStateIdAccounted ||
                       Core.Components.ProductsValues.ProductsValues.IsDateBlocked(Model.Entity.DocumentDate);
            }
        }

        public bool CanSetTripCostFromOutbound => AppSettings.GetValue<bool>("ManufacturingInformations.CanSetTripCostFromOutbound");

        /// <summary>
        /// Besides the two customization checks, the agent stays editable only while no
        /// non-deleted, non-pallet row exists.
        /// </summary>
        public bool CanEditSalesAgent => Core.Components.CustomizedCode.IsSYVAVIO() || Core.Components.CustomizedCode.IsIxvilix() ||
                                             !Model.Entity.ProductTransactionRows
                                                 .Any(x => !x.IsDeleted && !x.IsPalletMovement);

        /// <summary>
        /// A transaction with no trip is treated as closed.
        /// </summary>
        public bool IsTripClosed => Model.Trip == null || Model.Trip.StatusId == TripModel.ClosedStatusId;
      
        public PalletMovementsInnerEditableListViewModel PalletMovementsInnerEditableListViewModel => _palletMovementsInnerEditableListViewModel ??=
            new PalletMovementsInnerEditableListViewModel(Model.Entity.PalletMovements, DbContext, () => UpdateInnerPallet(),Model.Entity);

        public override void OnAfterWindowLoaded()
        {
            base.OnAfterWindowLoaded();
            // Reading the property here may create the list model, which only then receives the
            // window.
            PalletMovementsInnerEditableListViewModel.Window = Window;
        }
        public void UpdateInnerPallet()
        {
            // The cache is cleared before notifying, so the binding reads a fresh instance.
            _palletMovementsOutboundProductTransactionRowsInnerEditableListViewModel = null;
            NotifyPropertyChanged(nameof(PalletMovementsOutboundProductTransactionRowsInnerEditableListViewModel));
            RefreshCanAlterCoreInformations();
        }

        public void RefreshProductTransactionRowsRecap()
        {
            // When details are hidden, the recap cache is left untouched.
            if (ShowDetails)
            {
                _dynaOutboundProductTransactionRowsRecap = null;
                NotifyPropertyChanged(nameof(DynaOutboundProductTransactionRowRecap));
                // Both filtered lists derive from the recap, so they are notified after it.
                NotifyPropertyChanged(nameof(DynaOutboundProductTransactionRowRecapPalletMovements));
                NotifyPropertyChanged(nameof(DynaOutboundProductTransactionRowRecapNoPalletMovements));

            }
        }
    }
}
