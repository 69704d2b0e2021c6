/*
 * Defines the filter for appearances: the filter callback and true are passed to the base, and
 * Code and Description are matched by substring against MixedFilterString.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class AppearancesFilterViewModel : BaseFilterViewModel<AppearanceModel, Appearance>
    {
        #region Constructors
        public AppearancesFilterViewModel(Action filter) : base(filter, true)
        {
        }
        #endregion

        #region Overrides

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterableFields = new List<FilterableField<Appearance>>()
            {
                new FilterableField<Appearance>(appearance => appearance.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<Appearance>(appearance => appearance.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
            };
        }

        /// <summary>
        /// Left empty, so a culture change does not rebuild the field labels; they keep the text
        /// resolved in InitializeViewModel.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
        #endregion
    }
}
