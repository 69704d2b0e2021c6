/*
 * Defines which anilox type columns the search list's quick filter looks in. Each field pairs a
 * match condition on the shared MixedFilterString with a localized label. The callback given to
 * the constructor is passed to the base class, which runs the filtering.
 */
using System.ComponentModel;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.AniloxTypes
{
	/// <summary>
	/// Filter definition used by AniloxTypesSearchListViewModel, which creates it lazily and passes
	/// its own Filter method as the callback.
	/// </summary>
	internal class AniloxTypesFilterViewModel : BaseFilterViewModel<AniloxTypeModel, AniloxType>
    {
		public AniloxTypesFilterViewModel(Action filterAction) : base(filterAction, true)
		{

		}

        /// <summary>
        /// Rebuilds the list of searchable fields and replaces any earlier list. The
        /// shouldLoadAdvancedFilters argument is not used here.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterableFields = new List<FilterableField<AniloxType>>
            {
                new FilterableField<AniloxType>(
                    aniloxType => aniloxType.Code.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                    true, false, null),
                new FilterableField<AniloxType>(
                    aniloxType => aniloxType.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
                    true, false, null),
                new FilterableField<AniloxType>(
                    aniloxType => aniloxType.NominalValue.ToString().Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.AniloxTypes.Properties.NominalValue.Label"),
                    true, false, null),
                new FilterableField<AniloxType>(
                    aniloxType => aniloxType.RealValue.ToString().Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.AniloxTypes.Properties.RealValue.Label"),
                    true, false, null)
            };
        }
    }
}
