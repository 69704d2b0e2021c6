/*
 * Builds the text filter for paper types: InitializeViewModel fills FilterableFields with two
 * predicates, each testing one column against the shared MixedFilterString.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Text search over paper type code and description.
    /// </summary>
    public class PaperTypesFilterViewModel : BaseFilterViewModel<PaperTypeModel, PaperType>
    {
        public PaperTypesFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            #region Filterable Fields

            // Each call replaces the earlier list, and the lambdas read MixedFilterString only
            // when the expression runs, so later edits to the search text reach the query. Unlike
            // the catalog filter, no advanced filter or filter model is assigned.
            FilterableFields = new List<FilterableField<PaperType>>()
            {
                new FilterableField<PaperType> (x => x.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true, false),
                new FilterableField<PaperType> (x => x.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), false, false)
            };

            #endregion
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
