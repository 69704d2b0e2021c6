/*
 * Filter definitions for the vehicle type list: the shared filter text is matched as a substring
 * against Code, Description and the text form of AvailableM3.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    class VehicleTypesFilterViewModel : BaseFilterViewModel<VehicleTypeModel, VehicleType>
    {
        #region CONSTRUCTOR
        public VehicleTypesFilterViewModel(Action filterAction) : base(filterAction, true)
        {}
        #endregion

        #region VIEWMODEL
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each field pairs a predicate on MixedFilterString with a localized label.
            // AvailableM3 is turned into a string, so the text "12" matches values such as 120 or
            // 312. The lambda parameter is named VehicleType, shadowing the type name.
            FilterableFields = new List<FilterableField<VehicleType>>
            {
                new FilterableField<VehicleType>(VehicleType => VehicleType.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<VehicleType>(VehicleType => VehicleType.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                new FilterableField<VehicleType>(VehicleType => VehicleType.AvailableM3.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.VehicleTpe.Properties.AvailableM3.Label")),
            };
        }
        #endregion
    }
}
