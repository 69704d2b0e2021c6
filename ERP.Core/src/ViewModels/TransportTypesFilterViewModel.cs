using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter of the transport types list: the free text is matched as a substring of the code or
    /// the description.
    /// </summary>
    public class TransportTypesFilterViewModel : BaseFilterViewModel<TransportTypeModel, TransportType>
    {
        public TransportTypesFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterableFields = new List<FilterableField<TransportType>>
            {
                new FilterableField<TransportType>(transportType => transportType.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<TransportType>(transportType => transportType.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
            };
        }
    }
}
