/*
 * Holds the criteria of the pallet list filter and turns them into a fixed list of predicates over
 * PalletItem rows. Each FilterableViewField pairs an activation check with a predicate, and both
 * read the id, date, text or selection properties of this class when evaluated, so setting a
 * property changes the filter without rebuilding the list. Free-text search goes through the
 * inherited MixedFilterString and is spread over several text fields at once. Deposit and
 * deposit-location selection are two linked child view models: the locations offered come from the
 * selected deposits, and a deposit change rebuilds the locations while keeping those still valid.
 * InitializeViewModel and CleanUpProperties both set the in-stock choice to the configured Yes id,
 * so the list starts and resets to pallets not marked as downloaded.
 */
using ERP.Core.UserControls.PalletsView;
using ERP.Core.Properties;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows.Controls;
using System.Dynamic;
using ERP.Database;
using ERP.Domain.Utilities;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.PalletsViews
{
    /// <summary>
    /// One nullable id per drop-down in the advanced filter, plus the two selection view models,
    /// feeds the predicates built in FilterableFields.
    /// </summary>
    public class PalletsViewFilterViewModel : BaseViewFilterViewModel<PalletItem>
    {
        #region Properties
        #region Base
        /// <summary>
        /// Built once on first read of FilterableFields and kept for the life of this view model.
        /// </summary>
        private List<FilterableViewField<PalletItem>> _filterableFields;
        /// <summary>
        /// Created lazily by AdvancedFilter and reused, so the same control instance is returned on
        /// every read.
        /// </summary>
        private UserControl _advancedFilter;
        private int? _quarantineGroupId;
        private int? _quarantineTypeId;
        private int? _palletTypeId;
        private int? _customerId;
        private int? _paperTypeId;
        /// <summary>
        /// A minimum age in days. The filter keeps pallets whose DaysInStock is at least this
        /// value.
        /// </summary>
        private int? _daysInStock;
        private int? _certificationId;
        /// <summary>
        /// Created on first access. Its change callback rebuilds the deposit locations, so it must
        /// exist before the locations are used.
        /// </summary>
        private DepositSelectionViewModel _depositSelectionViewModel;
        private int? _productionOrderRowId;
        /// <summary>
        /// A single day on which a pallet must have been in stock. Null switches that filter off.
        /// </summary>
        private DateTime? _date;
        /// <summary>
        /// Holds a Yes/No combo id, not a flag. The in-stock predicate compares it with the
        /// configured No id.
        /// </summary>
        private int? _hasBeenDownloaded;
        private int? _supplierId;
        private int? _productId;
        private int? _machineId;
        /// <summary>
        /// Created on first access. It reads the currently selected deposit ids through a delegate,
        /// so it always sees the live deposit selection.
        /// </summary>
        private DepositLocationsSelectionViewModel _depositLocationsSelectionViewModel;
        private int? _productGroupId;
        private int? _productionCustomerId;

        /// <summary>
        /// The list order is part of the contract, because
        /// OnFilterableFieldSuspendedIsActiveChanged addresses two entries by index.
        /// </summary>
        public override List<FilterableViewField<PalletItem>> FilterableFields
        {
            get
            {
                // Lazy build. Every lambda captures this instance and reads the properties when it
                // runs, not when the list is built, so later property changes take effect without
                // rebuilding.
                if (_filterableFields == null)
                {
                    // These two configured ids are the values of the Yes/No combo. They decide how
                    // HasBeenDownloaded is read in the in-stock filter.
                    int yesId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:Yes");
                    // Both ids are read only once, when the list is first built. A configuration
                    // change after that is not seen by the in-stock predicate.
                    int noId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:No");

                    // Twenty-eight fields in this order. Inserting one before the two suspension
                    // entries shifts their indexes, 23 and 24.
                    _filterableFields = new List<FilterableViewField<PalletItem>>
                    {
                        new FilterableViewField<PalletItem>(
                            () => !CustomerId.IsNullOrZero(),
                            (pallet) => pallet.InboundCustomerId == CustomerId || pallet.OutboundCustomerId == CustomerId,
                            App.Resources.GetByKey("Entities.Pallet.Properties.HolderCustomer.Label")),
                        new FilterableViewField<PalletItem>(
                            () => !SupplierId.IsNullOrZero(),
                            (pallet) => pallet.InboundSupplierId == SupplierId || pallet.OutboundSupplierId == SupplierId,
                            App.Resources.GetByKey("Entities.Pallet.Properties.HolderSupplier.Label")),
                        new FilterableViewField<PalletItem>(
                            () => !MachineId.IsNullOrZero(),
                            (pallet) => pallet.InboundMachineId == MachineId || pallet.OutboundMachineId == MachineId,
                            App.Resources.GetByKey("Views.MainWindow.Menu.Items.Machines.Text")),
                        new FilterableViewField<PalletItem>(
                            () => DepositSelectionViewModel.SelectedIds.Any(),
                            (pallet) => DepositSelectionViewModel.SelectedIds.Contains(pallet.DepositId),
                            App.Resources.GetByKey("Views.MainWindow.Menu.Items.Deposits.Text")),
                        new FilterableViewField<PalletItem>(
                            () => DepositLocationsSelectionViewModel.SelectedIds.Any(),
                            (pallet) => !pallet.HasBeenDownloaded && DepositLocationsSelectionViewModel.SelectedIds.Contains(pallet.DepositLocationId),
                            App.Resources.GetByKey("Views.MainWindow.Menu.Items.DepositLocations.Text")),
                        new FilterableViewField<PalletItem>(
                            () => !ProductId.IsNullOrZero(),
                            (pallet) => pallet.ProductId == ProductId,
                            App.Resources.GetByKey("Entities.Product.Properties.Product.Label")),
                        new FilterableViewField<PalletItem>(
                            () => !ProductGroupId.IsNullOrZero(),
                            (pallet) => pallet.ProductGroupId == ProductGroupId,
                            App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductGroups.Text")),
                        new FilterableViewField<PalletItem>(
                            () => !PaperTypeId.IsNullOrZero(),
                            (pallet) => pallet.PaperTypeId == PaperTypeId,
                            App.Resources.GetByKey("Views.MainWindow.Menu.Items.PaperTypes.Text")),
                        new FilterableViewField<PalletItem>(
                            () => !string.IsNullOrEmpty(MixedFilterString),
                            (pallet) => pallet.Sscc.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Pallet.Properties.Sscc.Label"), true, false),
                        new FilterableViewField<PalletItem>(
                            () => !string.IsNullOrEmpty(MixedFilterString),
                            (pallet) => pallet.InboundDocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Pallet.Properties.InboundDocumentNumber.Label"), true, false),
                        new FilterableViewField<PalletItem>(
                            () => !string.IsNullOrEmpty(MixedFilterString),
                            (pallet) => pallet.OutboundDocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Pallet.Properties.OutboundDocumentNumber.Label"), true, false),
                        new FilterableViewField<PalletItem>(
                            () => !string.IsNullOrEmpty(MixedFilterString),
                            (pallet) => pallet.ExternalReference.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), true, false),
                        new FilterableViewField<PalletItem>(
                            () => !string.IsNullOrEmpty(MixedFilterString),
                            (pallet) => pallet.ProductDescription1.Contains(MixedFilterString) ||
                                        pallet.ProductDescription2.Contains(MixedFilterString) ||
                                        pallet.ProductDescription3.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Bom.ProductFilter.Label"), true, false),
                        new FilterableViewField<PalletItem>(
                            () => !string.IsNullOrEmpty(MixedFilterString),
                            (pallet) => pallet.InboundHolderName.Contains(MixedFilterString) ||
                                        pallet.OutboundHolderName.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductStock.Properties.Holder.Label"), true, false),
                        new FilterableViewField<PalletItem>(
                            () => !string.IsNullOrEmpty(MixedFilterString),
                            (pallet) => pallet.InboundHolderCode.Contains(MixedFilterString) ||
                                        pallet.OutboundHolderCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.ProductStock.Properties.HolderCode.Label"), true, false),
                        new FilterableViewField<PalletItem>(
                            () => !HasBeenDownloaded.IsNullOrZero(),
                            (pallet) => pallet.HasBeenDownloaded == (HasBeenDownloaded == noId),
                            App.Resources.GetByKey("Entities.Pallet.Properties.InStock.Label"), true, true),
                        new FilterableViewField<PalletItem>(
                            () => !DaysInStock.IsNullOrZero(),
                            (pallet) => pallet.DaysInStock >= DaysInStock,
                            App.Resources.GetByKey("Entities.Pallet.Properties.InStockSince.Label")),
                        new FilterableViewField<PalletItem>(
                            () => Date.HasValue,
                            (pallet) => (pallet.OutboundDocumentDate == null || pallet.OutboundDocumentDate >= Date) &&
                            pallet.InboundDocumentDate <= Date,
                            App.Resources.GetByKey("Entities.Pallet.Properties.InStockOn.Label")),
                        new FilterableViewField<PalletItem>(
                            () => !ProductionOrderRowId.IsNullOrZero(),
                            (pallet) => pallet.ProductionOrderRowId == ProductionOrderRowId,
                            App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductionOrderRows.Text")),
                        new FilterableViewField<PalletItem>(
                            () => !ProductionCustomerId.IsNullOrZero(),
                            (pallet) => pallet.ProductionCustomerId == ProductionCustomerId,
                            App.Resources.GetByKey("Entities.SalesOrder.Properties.CustomerProductionOrder.Label")),
                        new FilterableViewField<PalletItem>(
                            () => !string.IsNullOrEmpty(MixedFilterString),
                            (pallet) => pallet.CustomerCode.Contains(MixedFilterString) || pallet.CustomerName1.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Pallet.Properties.ProductionCustomerName.Label"), false, false),
                        new FilterableViewField<PalletItem>(
                            () => !CertificationId.IsNullOrZero(),
                            (pallet) => pallet.CertificationId == CertificationId,
                            App.Resources.GetByKey("Entities.Product.Properties.Certification.Label")),
                        new FilterableViewField<PalletItem>(
                            () => !string.IsNullOrEmpty(MixedFilterString),
                            (pallet) => pallet.ProductCustomerReference.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Order.Properties.ProductCustomerReference.Label"), false, false),
                        new FilterableViewField<PalletItem>(
                            (pallet) => pallet.IsSuspended,
                            App.Resources.GetByKey("Entities.Pallet.Properties.ShowSuspended.Label"), true, true, "Suspended", OnFilterableFieldSuspendedIsActiveChanged),
                        new FilterableViewField<PalletItem>(
                            (pallet) => !pallet.IsSuspended,
                            App.Resources.GetByKey("Entities.Pallet.Properties.ShowNotSuspended.Label"), false, true, "Suspended", OnFilterableFieldSuspendedIsActiveChanged),
                        new FilterableViewField<PalletItem>(
                            () => !QuarantineGroupId.IsNullOrZero(),
                            (pallet) => pallet.QuarantineGroupId == QuarantineGroupId,
                            App.Resources.GetByKey("Entities.Pallet.Properties.QuarantineGroup.Label")),
                        new FilterableViewField<PalletItem>(
                            () => !QuarantineTypeId.IsNullOrZero(),
                            (pallet) => pallet.QuarantineTypeId == QuarantineTypeId,
                            App.Resources.GetByKey("Entities.Pallet.Properties.QuarantineType.Label")),
                        new FilterableViewField<PalletItem>(
                            () => !PalletTypeId.IsNullOrZero(),
                            (pallet) => pallet.PalletTypeId == PalletTypeId,
                            App.Resources.GetByKey("Entities.Product.Properties.PalletType.Label"))
                    };

                    // The text-search fields are found by rendering each predicate's expression
                    // tree to text and looking for the captured property name. Renaming
                    // MixedFilterString or reading the search text through another member would
                    // silently drop fields from this set.
                    _filterableFields
                        .Where(x => x.Predicate.ToString().Contains("MixedFilterString"))
                        .ToList()
                        .ForEach(x => x.OnIsActiveChanged = OnFilterableFieldIsActiveChanged);
                }

                // Returns the same list instance each time, so IsActive flags set on its entries
                // persist between reads.
                return _filterableFields;
            }
        }

        /// <summary>
        /// The suspension filters are mutually exclusive. Turning one on switches the other off.
        /// The positions used here are fixed by the list order: "ShowSuspended" is at index 23 and
        /// "ShowNotSuspended" at index 24. Inserting or removing a field above them changes which
        /// fields this method toggles.
        /// </summary>
        public void OnFilterableFieldSuspendedIsActiveChanged(string displayName)
        {
            // The fields are told apart by localized display name, so both labels must resolve to
            // different strings in every language.
            if (displayName == App.Resources.GetByKey("Entities.Pallet.Properties.ShowSuspended.Label")
                && FilterableFields[24].IsActive)
            {
                // If setting IsActive raises this callback again, the second call finds its
                // partner already inactive and does nothing more, so the two fields cannot keep
                // switching each other.
                FilterableFields[24].IsActive = false;
            }

            // This method only switches fields off. Both suspension fields can be off together,
            // which leaves suspension unfiltered.
            if (displayName == App.Resources.GetByKey("Entities.Pallet.Properties.ShowNotSuspended.Label")
                && FilterableFields[23].IsActive)
            {
                // Mirrors the branch above for the opposite case: activating ShowNotSuspended
                // turns ShowSuspended off.
                FilterableFields[23].IsActive = false;
            }
        }

        /// <summary>
        /// The advanced filter control receives this view model, so its bindings read and write the
        /// properties declared here.
        /// </summary>
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null)
                {
                    // Built on the first read only. Later reads return the same control, keeping
                    // any state the user entered in it.
                    _advancedFilter = new PalletsViewAdvancedFilter(this);
                }

                return _advancedFilter;
            }
        }

        /// <summary>
        /// Every setter below stores the value and raises a change notification, even when the
        /// value is unchanged. The predicates read these properties directly, so there is no
        /// caching to refresh.
        /// </summary>
        public int? QuarantineGroupId
        {
            get
            {
                return _quarantineGroupId;
            }
            set
            {
                // A null or zero group id leaves the quarantine group filter inactive, because its
                // activation check tests IsNullOrZero.
                _quarantineGroupId = value;
                NotifyPropertyChanged(nameof(QuarantineGroupId));
            }
        }

        public int? QuarantineTypeId
        {
            get
            {
                return _quarantineTypeId;
            }
            set
            {
                _quarantineTypeId = value;
                NotifyPropertyChanged(nameof(QuarantineTypeId));
            }
        }

        public int? PalletTypeId
        {
            get
            {
                return _palletTypeId;
            }
            set
            {
                _palletTypeId = value;
                NotifyPropertyChanged(nameof(PalletTypeId));
            }
        }

        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                // The holder customer filter matches on either side of the pallet. With CustomerId
                // 7, a pallet inbound from customer 7 and outbound to customer 9 is kept.
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? PaperTypeId
        {
            get
            {
                return _paperTypeId;
            }
            set
            {
                _paperTypeId = value;
                NotifyPropertyChanged(nameof(PaperTypeId));
            }
        }

        public int? DaysInStock
        {
            get
            {
                return _daysInStock;
            }
            set
            {
                _daysInStock = value;
                // Zero behaves like null here, so a minimum of zero days switches the filter off
                // rather than matching every pallet. With DaysInStock 30, a pallet held 30 days is
                // kept and one held 29 days is dropped.
                NotifyPropertyChanged(nameof(DaysInStock));
            }
        }

        public int? CertificationId
        {
            get
            {
                return _certificationId;
            }
            set
            {
                _certificationId = value;
                NotifyPropertyChanged(nameof(CertificationId));
            }
        }

        public DepositSelectionViewModel DepositSelectionViewModel
        {
            get
            {
                if (_depositSelectionViewModel == null)
                {
                    // _getDepositIds is handed over as the update callback, so any change to the
                    // deposit selection triggers a rebuild of the location list.
                    _depositSelectionViewModel = new DepositSelectionViewModel(Resources.EntityTypes_Deposits_Label, updateDepositLocationSelection: _getDepositIds);
                }

                return _depositSelectionViewModel;
            }
        }

        /// <summary>
        /// Runs when the deposit selection changes, because the locations on offer depend on the
        /// selected deposits. The location selection is copied first because rebuilding the items
        /// replaces it. Only locations that still exist under the new deposits are selected again.
        /// It is async void, so callers continue before the rebuild finishes.
        /// </summary>
        private async void _getDepositIds()
        {
            // With no locations selected there is nothing to restore, so the list is only rebuilt.
            if (!DepositLocationsSelectionViewModel.SelectedIds.Any())
            {
                // Awaited so that a later UpdateAction cannot run against the old items. The early
                // return skips the reselection loop, which would find nothing to select.
                await DepositLocationsSelectionViewModel.BuildItemsWrapper();

                return;
            }

            // This keeps the collection instance the locations view model currently exposes. The
            // rebuild below must not clear that same instance, or nothing is reselected.
            var depositLocationIds = DepositLocationsSelectionViewModel.SelectedIds;

            // Rebuilds the location items for the deposits now selected. Locations under deposits
            // that were just deselected are no longer in Items afterwards.
            await DepositLocationsSelectionViewModel.BuildItemsWrapper();

            // Only rebuilt items whose Id was in the saved selection are matched. A saved location
            // whose deposit was removed finds no item and is dropped.
            foreach (var depositLocationItem in DepositLocationsSelectionViewModel.Items.Where(x => depositLocationIds.Contains(x.Id)))
            {
                // Marks the item selected again. The caller is not blocked while this runs,
                // because the method is async void and returns at the first await.
                depositLocationItem.IsSelected = true;
            }

            // Pushes the restored selection back out so the locations filter reflects it.
            DepositLocationsSelectionViewModel.UpdateAction();
        }

        public int? ProductionOrderRowId
        {
            get
            {
                return _productionOrderRowId;
            }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        public DateTime? Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
                // Both ends are inclusive. With inbound on day 5 and outbound on day 10, the
                // pallet counts as in stock for a Date of day 5 through day 10, and a pallet with
                // no outbound date counts from day 5 onward.
                NotifyPropertyChanged(nameof(Date));
            }
        }

        public int? HasBeenDownloaded
        {
            get
            {
                return _hasBeenDownloaded;
            }
            set
            {
                _hasBeenDownloaded = value;
                // The predicate keeps pallets whose HasBeenDownloaded equals (this value == noId).
                // Choosing the No id keeps downloaded pallets. Any other non-zero id, including
                // Yes when it differs from No, keeps pallets not downloaded.
                NotifyPropertyChanged(nameof(HasBeenDownloaded));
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
                // Like CustomerId, this matches either the inbound or the outbound supplier of the
                // pallet.
                NotifyPropertyChanged(nameof(SupplierId));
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

        public int? MachineId
        {
            get
            {
                return _machineId;
            }
            set
            {
                _machineId = value;
                // Matches a pallet whose inbound or outbound machine equals this id.
                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        public DepositLocationsSelectionViewModel DepositLocationsSelectionViewModel
        {
            get
            {
                if (_depositLocationsSelectionViewModel == null)
                {
                    // The delegate is evaluated each time the locations view model needs it, so it
                    // returns the deposit ids selected at that moment, not a copy taken here.
                    _depositLocationsSelectionViewModel = new DepositLocationsSelectionViewModel(
                        Resources.Views_MainWindow_Menu_Items_DepositLocations_Text,
                        () => { return DepositSelectionViewModel.SelectedIds; });
                }

                return _depositLocationsSelectionViewModel;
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
                // Filters on the product group stored on the pallet row. It is independent of
                // ProductId, and both can be active together.
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductionCustomerId
        {
            get
            {
                return _productionCustomerId;
            }
            set
            {
                _productionCustomerId = value;
                // Compared with the pallet's ProductionCustomerId only. This is a separate field
                // from the inbound and outbound customers matched by CustomerId.
                NotifyPropertyChanged(nameof(ProductionCustomerId));
            }
        }
        #endregion
        #endregion

        #region Methods
        #region Public
        /// <summary>
        /// The filter delegate goes to the base class unchanged. No filter fields or child view
        /// models are created here; each is built on first access.
        /// </summary>
        public PalletsViewFilterViewModel(Func<System.Threading.Tasks.Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// The list opens showing only stock on hand by default.
        /// </summary>
        public override void InitializeViewModel()
        {
            // Goes through the property setter, so a change notification is raised and bound
            // controls show the default choice.
            HasBeenDownloaded = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:Yes");
        }

        /// <summary>
        /// A reset returns HasBeenDownloaded to its default, not null, so the in-stock filter stays
        /// on after clearing. SupplierId, DaysInStock and CertificationId are reset to null here.
        /// </summary>
        public override void CleanUpProperties()
        {
            // The base reset runs first and the properties of this class are cleared after it.
            base.CleanUpProperties();

            // Setting null through each property raises a notification per field, so bound
            // controls clear one by one.
            CustomerId = null;
            ProductId = null;
            Date = null;
            MachineId = null;
            ProductGroupId = null;
            // Locations are cleared before deposits. Clearing deposits may run the deposit action,
            // which restores any location still selected.
            DepositLocationsSelectionViewModel.ClearSelection();
            // Set between the two selection clears; it is read only when predicates run, so its
            // place in this sequence does not affect them.
            HasBeenDownloaded = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:Yes");
            // Runs after the locations were cleared, so the rebuild it may trigger takes the
            // no-selection path and only rebuilds the location list.
            DepositSelectionViewModel.ClearSelection();
            PaperTypeId = null;
            ProductionOrderRowId = null;
            ProductionCustomerId = null;
            QuarantineGroupId = null;
            QuarantineTypeId = null;
            PalletTypeId = null;
            SupplierId = null;
            DaysInStock = null;
            // After this reset the only criteria still active are the in-stock choice and any
            // suspension field, because this method does not change the IsActive flags on
            // FilterableFields.
            CertificationId = null;
        }
        #endregion
        #endregion
    }
}
