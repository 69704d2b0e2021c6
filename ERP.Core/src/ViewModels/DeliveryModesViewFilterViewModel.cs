/*
 * Supplies the free-text filters for the delivery-mode list: one matching Code and one matching
 * Description against MixedFilterString.
 */
using ERP.Database.Views;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class DeliveryModesViewFilterViewModel : BaseViewFilterViewModel<Database.Views.DeliveryModeItem>
    {
        private List<FilterableViewField<Database.Views.DeliveryModeItem>> _filterableFields;

        public override List<FilterableViewField<Database.Views.DeliveryModeItem>> FilterableFields
        {
            get
            {
                // Built on first read and cached, so later reads return the same list.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableViewField<Database.Views.DeliveryModeItem>>();

                    // The predicate reads MixedFilterString each time it runs, not when the list
                    // is built, so the cached field always uses the current text; string.Contains
                    // compares case-sensitively, so "ab" does not match "AB1".
                    _filterableFields.Add(new FilterableViewField<Database.Views.DeliveryModeItem>(deliveryMode => deliveryMode.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true));
                    _filterableFields.Add(new FilterableViewField<Database.Views.DeliveryModeItem>(deliveryMode => deliveryMode.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), false));
                }

                return _filterableFields;
            }
        }

        public override void InitializeViewModel()
        {
        }
    }
}
