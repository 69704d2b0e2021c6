/*
 * Holds the filter settings for the inventory list view: a fixed set of row predicates over
 * InventoryItem, some matching text columns against the shared MixedFilterString and others
 * comparing id columns with six nullable id properties. Because each predicate reads the view
 * model's properties when it is evaluated, changing an id changes what later queries keep without
 * rebuilding the list. The advanced filter control is constructed with this view model, and every
 * id setter raises a property change notification. CleanUpProperties resets the shared base state
 * and then all six ids to null, which turns the id-based predicates back into ones that every row
 * passes.
 */
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.UserControls.WMSInventories;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.WMSInventories
{
    public class InventoriesViewFilterViewModel : BaseViewFilterViewModel<InventoryItem>
    {
        #region Private fields
        /// <summary>
        /// Stays null until the first read of FilterableFields fills it; after that the same list
        /// is returned.
        /// </summary>
        private List<FilterableViewField<InventoryItem>> _filterableFields;
        /// <summary>
        /// Stays null until AdvancedFilter is first read.
        /// </summary>
        private UserControl _advancedFilter;
        /// <summary>
        /// Backing fields for the id filters; a null value means that column is not restricted.
        /// </summary>
        private int? _customerId;
        private int? _productId;
        private int? _depositId;
        private int? _depositLocationId;
        private int? _productionOrderRowId;
        /// <summary>
        /// Read only by the Status entry; the open-only entry excludes FinishedInventory rows
        /// whatever this holds.
        /// </summary>
        private int? _status;
        #endregion

        #region Public properties
        /// <summary>
        /// The list has sixteen entries. Nine test a text column with Contains against
        /// MixedFilterString, six compare an id column with the matching property, and one hides
        /// rows whose status is FinishedInventory. Labels are looked up in the resources once, when
        /// the list is built.
        /// </summary>
        public override List<FilterableViewField<InventoryItem>> FilterableFields
        {
            get
            {
                // The list is built once on first read and then reused; the lambdas read the id
                // properties when the query runs, so later changes to those properties still
                // apply.
                if(_filterableFields == null)
                {
                    // Each null-or-equal entry leaves the rows unfiltered while its id is null and
                    // matches only that id once one is set; these are marked as advanced filters.
                    _filterableFields = new List<FilterableViewField<InventoryItem>>
                    {
                        new FilterableViewField<InventoryItem>(inventory => CustomerId == null || ((CustomerId != null) && inventory.CustomerId == CustomerId), App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"),isActive: false, isAdvanced: true),
                        new FilterableViewField<InventoryItem>(inventory => inventory.CustomerName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label")),
                        new FilterableViewField<InventoryItem>(inventory => inventory.CustomerCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label")),
                        new FilterableViewField<InventoryItem>(inventory => Status == null || ((Status != null) && inventory.Status == Status), App.Resources.GetByKey("Entities.Default.Properties.Status.Label"),isActive: false, isAdvanced: true),
                        new FilterableViewField<InventoryItem>(inventory => inventory.Status != (int)InventoryStatus.FinishedInventory, App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.ShowOnlyOpen.Label")),
                        new FilterableViewField<InventoryItem>(inventory => DepositId == null || ((DepositId != null) && inventory.DepositId == DepositId), App.Resources.GetByKey("ComboBoxes.PalletsInvetoryAddFilterParameters.Deposit.Box"), isAdvanced: true),
                        new FilterableViewField<InventoryItem>(inventory => inventory.DepositCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Pallet.Properties.DepositCode.Label")),
                        new FilterableViewField<InventoryItem>(inventory => inventory.DepositDescription.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label")),
                        new FilterableViewField<InventoryItem>(inventory => DepositLocationId == null || ((DepositLocationId != null) && inventory.DepositLocationId == DepositLocationId), App.Resources.GetByKey("Entities.DepositLocation.Properties.DepositLocation.Label"), isAdvanced: true),
                        new FilterableViewField<InventoryItem>(inventory => inventory.DepositLocationCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.LocationCode.Label")),
                        new FilterableViewField<InventoryItem>(inventory => inventory.DepositLocationDescription.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.LocationDescription.Label")),
                        new FilterableViewField<InventoryItem>(inventory => ProductionOrderRowId == null || ((ProductionOrderRowId != null) && inventory.ProductionOrderRowId == ProductionOrderRowId), App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label"), isAdvanced: true),
                        new FilterableViewField<InventoryItem>(inventory => inventory.Order.Contains(MixedFilterString), App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label")),
                        new FilterableViewField<InventoryItem>(inventory => inventory.ProductCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Code.Label")),
                        new FilterableViewField<InventoryItem>(inventory => inventory.ProductDescription1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.ProductDescription.Label")),
                        new FilterableViewField<InventoryItem>(inventory => ProductId == null || ((ProductId != null) && inventory.ProductId == ProductId), App.Resources.GetByKey("Boms.BomNotesSummary.Product"), isAdvanced: true)
                    };
                }

                // Every read returns the same list instance, so callers share the same field
                // objects and any state they carry.
                return _filterableFields;
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                // The advanced filter control is created once and bound to this view model.
                if(_advancedFilter == null)
                {
                    // The control receives this instance, so it works against these properties
                    // rather than against a copy.
                    _advancedFilter = new InventoryAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        /// <summary>
        /// For example, with CustomerId = 42 the customer entry keeps only rows whose CustomerId is
        /// 42; setting it back to null lets every row through that entry again.
        /// </summary>
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                // The notification is raised on every set, even when the new value equals the old
                // one.
                NotifyPropertyChanged(nameof(CustomerId));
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

        public int? DepositLocationId
        {
            get
            {
                return _depositLocationId;
            }
            set
            {
                _depositLocationId = value;
                NotifyPropertyChanged(nameof(DepositLocationId));
            }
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

        /// <summary>
        /// Holds a raw int code that is compared directly with InventoryItem.Status; for example,
        /// setting it to (int)InventoryStatus.FinishedInventory makes the Status entry keep only
        /// finished rows.
        /// </summary>
        public int? Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                NotifyPropertyChanged(nameof(Status));
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The filter callback is handed unchanged to the base class; this class never calls it
        /// itself.
        /// </summary>
        public InventoriesViewFilterViewModel (Func<System.Threading.Tasks.Task> filter) : base(filter) { }
        #endregion

        #region Public methods
        /// <summary>
        /// There is nothing to prepare here, because the fields and the advanced control are built
        /// on the first read of their properties.
        /// </summary>
        public override void InitializeViewModel()
        {

        }

        /// <summary>
        /// The base clears shared state first, then every advanced id is reset, so the next search
        /// is not narrowed by an earlier choice.
        /// </summary>
        public override void CleanUpProperties()
        {
            base.CleanUpProperties();

            // Each reset goes through its setter, so six property notifications follow the base
            // clean-up.
            DepositId = null;
            DepositLocationId = null;
            CustomerId = null;
            ProductionOrderRowId = null;
            ProductId = null;
            Status = null;
        }
        #endregion
    }
}
