/*
 * Supplies the carriers list's filter. It holds a set of predicates over CarrierItem, two nullable
 * ids set through the advanced filter, and the advanced filter control itself. The predicates read
 * MixedFilterString, SupplierId and VehicleTypeId when they are evaluated, not when they are
 * built. Changing those properties therefore affects the next evaluation without rebuilding the
 * list. The filter callback given to the constructor goes to the base class.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ERP.Core.UserControls.Carriers;
using ERP.Database.Views;
using System;

namespace ERP.Core.ViewModels.Carriers
{
    public class CarriersViewFilterViewModel : BaseViewFilterViewModel<CarrierItem>
    {
        #region Class Variables

        private List<FilterableViewField<CarrierItem>> _filterableFields;
        private int? _vehicleTypeId;
        private int? _supplierId;
        private UserControl _advancedFilter;

        #endregion Class Variables

        #region Class Properties

        public override List<FilterableViewField<CarrierItem>> FilterableFields
        {
            get
            {
                // The list is built once, on first read. The boolean and string arguments are
                // passed to FilterableViewField as they are, and the last two fields share the key
                // IsActive. With SupplierId set to 5, only carriers whose SupplierId is 5 pass;
                // with it null, every carrier passes, and VehicleTypeId works the same way. Active
                // passes any item whose IsActive is not false, and Not active passes any item
                // whose IsActive is not true.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableViewField<CarrierItem>>
                    {
                        new FilterableViewField<CarrierItem>(carrier => carrier.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
                        new FilterableViewField<CarrierItem>(carrier => carrier.LicensePlate.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label")),
                        new FilterableViewField<CarrierItem>(carrier => carrier.VatNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label")),
                        new FilterableViewField<CarrierItem>(carrier => carrier.TrailerSizes.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Header.Properties.TrailerSize.Label")),
                        new FilterableViewField<CarrierItem>(carrier => carrier.CabSizes.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Header.Properties.CabSize.Label")),
                        new FilterableViewField<CarrierItem>(carrier => SupplierId == null || (SupplierId != null && carrier.SupplierId == SupplierId), App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"), false, true),
                        new FilterableViewField<CarrierItem>(carrier => VehicleTypeId == null || (VehicleTypeId != null && carrier.VehicleTypeId == VehicleTypeId), App.Resources.GetByKey("ComboBoxes.TransportCostAdjustmentsConditions.Items.VehicleType"), false, true),
                        new FilterableViewField<CarrierItem>(item => item.IsActive != false, App.Resources.GetByKey("Entities.PurchaseCatalogsReport.Properties.Active.Label"), false, false, "IsActive"),
                        new FilterableViewField<CarrierItem>(item => item.IsActive != true, App.Resources.GetByKey("Entities.PurchaseCatalogsReport.Properties.NotActive.Label"), false, false, "IsActive"),
                    };
                }

                return _filterableFields;
            }
        }

        /// <summary>
        /// The setters only store the value and raise a notification. The predicates pick up the
        /// new value the next time they run.
        /// </summary>
        public int? VehicleTypeId { get => _vehicleTypeId; set { _vehicleTypeId = value; NotifyPropertyChanged(nameof(VehicleTypeId)); } }
        public int? SupplierId { get => _supplierId; set { _supplierId = value; NotifyPropertyChanged(nameof(SupplierId)); } }
        public override UserControl AdvancedFilter
        {
            get
            {
                // The control is created once, with this view model passed to it, and then reused.
                if (_advancedFilter == null)
                {
                    _advancedFilter = new CarriersViewAdvancedFilter(this);
                }

                return _advancedFilter;
            }
        }

        #endregion Class Properties

        #region Class Constructors

        public CarriersViewFilterViewModel(Func<System.Threading.Tasks.Task> filter) : base(filter)
        {
        }

        #endregion Class Constructors

        #region Class Methods

        public override void InitializeViewModel() { }

        #endregion Class Methods
    }
}
