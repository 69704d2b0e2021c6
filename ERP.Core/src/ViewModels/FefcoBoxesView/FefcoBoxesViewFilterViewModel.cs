/*
 * Supplies the text-filter fields for the FEFCO box list. Each field pairs a display label with a
 * predicate that matches an item when its code, external code or description contains the current
 * mixed filter string. The filter callback given to the constructor is handed straight to the base
 * class; the list view model passes its BuildList method here.
 */
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.FefcoBoxesView
{
    public class FefcoBoxesViewFilterViewModel : BaseViewFilterViewModel<FefcoBoxItem>
    {
        private List<FilterableViewField<FefcoBoxItem>> _filterableFields = null;
        public override List<FilterableViewField<FefcoBoxItem>> FilterableFields
        {
            get
            {
                // The list is built once, on first read, and then reused. The lambdas read
                // MixedFilterString each time they run, so later changes to the filter text still
                // apply, but the labels are looked up only once.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableViewField<FefcoBoxItem>>
                    {
                        new FilterableViewField<FefcoBoxItem>(fefcoBoxItem => fefcoBoxItem.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                        new FilterableViewField<FefcoBoxItem>(fefcoBoxItem => fefcoBoxItem.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), true),
                        new FilterableViewField<FefcoBoxItem>(fefcoBoxItem => fefcoBoxItem.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
                    };
                }
                return _filterableFields;
            }
        }

        public override void InitializeViewModel()
        {
                   
        }

        public FefcoBoxesViewFilterViewModel(Func<Task> filter):base(filter)
        {
           
        }
    }
}
