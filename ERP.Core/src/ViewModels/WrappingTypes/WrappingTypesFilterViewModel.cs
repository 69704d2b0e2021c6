/*
 * Sets up text-only filtering for the wrapping-type list: three predicates test Code, ExternalCode
 * and Description for the shared search string, and the filter action is passed straight to the
 * base class.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.WrappingTypes
{
    class WrappingTypesFilterViewModel : BaseFilterViewModel<WrappingTypeModel, WrappingType>
    {
        /// <summary>
        /// The action goes to the base along with a fixed true argument.
        /// </summary>
        public WrappingTypesFilterViewModel(Action filterAction) : base(filterAction, true)
        {

        }

        /// <summary>
        /// The list is rebuilt on each call whatever shouldLoadAdvancedFilters holds, so no
        /// advanced entries are ever added here.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each field matches rows whose text contains the shared search string.
            FilterableFields = new List<FilterableField<WrappingType>>
            {
                new FilterableField<WrappingType>(entity => entity.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<WrappingType>(entity => entity.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                new FilterableField<WrappingType>(entity => entity.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
            };
        }
    }
}
