/*
 * Supplies the filter definition for the series list: three predicates over a series item, each
 * paired with a localized label, test its code, external code or description against the shared
 * MixedFilterString. The filter callback given to the constructor goes to the base class
 * unchanged.
 */
using ERP.Core.Properties;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Series
{
    public class SeriesViewFilterViewModel : BaseViewFilterViewModel<SeriesItem>
    {
        private List<FilterableViewField<SeriesItem>> _filterableFields;
        public override List<FilterableViewField<SeriesItem>> FilterableFields 
        {
            get
            {
                // The list is built on first read and cached. The lambdas read MixedFilterString
                // each time they run, so changing the filter text needs no rebuild.
                if (_filterableFields == null)
                {
                    // Matching uses string.Contains, which is case-sensitive and ordinal, and a
                    // series with a null code, external code or description does not match that field.
                    _filterableFields = new List<FilterableViewField<SeriesItem>>
                    {
                        new FilterableViewField<SeriesItem>(Series => Series.Code.Contains(MixedFilterString), Resources.Entities_Default_Properties_Code_Label),
                        new FilterableViewField<SeriesItem>(Series => Series.ExternalCode.Contains(MixedFilterString), Resources.Entities_Default_Properties_ExternalCode_Label),
                        new FilterableViewField<SeriesItem>(Series => Series.Description.Contains(MixedFilterString), Resources.Entities_Default_Properties_Description_Label)
                    };
                }
                return _filterableFields;
            }
        }
        /// <summary>
        /// The owning list view model passes its BuildList method here as the callback.
        /// </summary>
        public SeriesViewFilterViewModel(Func<Task> filter) : base(filter) { }
        public override void InitializeViewModel() { }
    }
}
