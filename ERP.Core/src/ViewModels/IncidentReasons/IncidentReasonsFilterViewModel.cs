using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.IncidentReasons
{
    /// <summary>
    /// ViewModel for filtering <see cref="IncidentReason"/> entities
    /// </summary>
    internal class IncidentReasonsFilterViewModel : BaseFilterViewModel<IncidentReasonModel, IncidentReason>
    {
        /// <summary>
        /// Initiliaze an instance of the <see cref="IncidentReasonsFilterViewModel"/> class
        /// </summary>
        /// <param name="filterAction">Code to run when the filter is evoked</param>
        public IncidentReasonsFilterViewModel(System.Action filterAction) : base(filterAction: filterAction) { }

        /// <summary>
        /// Initialize the filters for the <see cref="BaseFilterViewModel"/>
        /// </summary>
        /// <param name="shouldLoadAdvancedFilters">Indicates if the AdvancedFilters should be initialized or not</param>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The list is rebuilt on each call, so every predicate reads MixedFilterString when
            // the query runs, not when the field is created. The three predicates search code,
            // external code and description for the same text.
            FilterableFields = new List<FilterableField<IncidentReason>>
        {
            new FilterableField<IncidentReason>(incidentReason => incidentReason.Code.Contains(MixedFilterString),
                                                                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label") as string),
            new FilterableField<IncidentReason>(incidentReason => incidentReason.ExternalCode.Contains(MixedFilterString),
                                                                    App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label") as string),
            new FilterableField<IncidentReason>(incidentReason => incidentReason.Description.Contains(MixedFilterString),
                                                                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label") as string)

        };
        }
    }
}
