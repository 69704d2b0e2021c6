/*
 * Filter definition for the strapping type list. It declares three text fields, Code, ExternalCode
 * and Description. Each field matches rows whose value contains the shared MixedFilterString, and
 * each carries a localized label from the application resources. The constructor only forwards the
 * filter callback to the base class.
 */
namespace ERP.Core.ViewModels.StrappingTypes
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    using ERP.Core.Models;
    using ERP.Core.Utils;
    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Domain.Components.Queries;
    using ERP.Domain.Extensions;

    /// <summary>
    /// Filter by fields of the order StrappingType.
    /// </summary>
    internal class StrappingTypesFilterViewModel : BaseFilterViewModel<StrappingTypeModel, StrappingType>
    {
        public StrappingTypesFilterViewModel(Action filterAction)
            : base(filterAction)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each lambda captures this rather than the current text. Entity Framework reads
            // MixedFilterString when the query is translated, so every filter run uses whatever
            // the user has typed at that moment. In Entity Framework queries, Contains becomes a
            // substring match in SQL.
            this.FilterableFields = new List<FilterableField<StrappingType>>
            {
                new FilterableField<StrappingType>(
                    x => x.Code.Contains(this.MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                    true),
                new FilterableField<StrappingType>(
                    x => x.ExternalCode.Contains(this.MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"),
                    true),
                new FilterableField<StrappingType>(
                    x => x.Description.Contains(this.MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
                    true),
            };
        }
    }
}
