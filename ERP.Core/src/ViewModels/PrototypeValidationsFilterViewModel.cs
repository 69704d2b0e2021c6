/*
 * Gives the base filter view model its list of quick-filter fields. The filter callback from the
 * list view model goes straight to the base constructor.
 */
using System;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Database;
using Infralution.Localization.Wpf.Properties;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Quick filter for prototype validations, matching the shared filter string against code and
    /// description.
    /// </summary>
    internal class PrototypeValidationsFilterViewModel : BaseFilterViewModel<PrototypeValidationModel, PrototypeValidation>
    {
        public PrototypeValidationsFilterViewModel(Action filterAction) : base(filterAction)
        {
        }

        /// <summary>
        /// The shouldLoadAdvancedFilters argument is not used here, so only the two quick fields
        /// are set. MixedFilterString is read inside each lambda, so its value at the time the
        /// expression is used decides the match. Both fields pass true as their third argument.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterableFields = new List<FilterableField<PrototypeValidation>>
            {
                new FilterableField<PrototypeValidation>(entity => entity.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<PrototypeValidation>(entity => entity.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true)
            };
        }
    }
}
