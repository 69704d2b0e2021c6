/*
 * Supplies the fields of the quick search over the customers' destinations. The list is built on
 * first read and cached, with each entry pairing a predicate with a localized label and, for some,
 * extra flags passed to the field constructor. The text predicates test the shared
 * MixedFilterString, while the last entry ignores it and tests IsActive. The filter callback goes
 * to the base class, and InitializeViewModel has nothing to prepare.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.CustomersDestinations
{
    /// <summary>
    /// Quick-search filter for the customers' destinations: the fields the typed text is matched
    /// against, plus a toggle for showing only active destinations.
    /// </summary>
    public class CustomersDestinationsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<CustomerDestinationDynaSearchItem>
    {
        private List<FilterableDynaSearchField<CustomerDestinationDynaSearchItem>> _filterableFields;

        public CustomersDestinationsDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override List<FilterableDynaSearchField<CustomerDestinationDynaSearchItem>> FilterableFields
        {
            get
            {
                // Built on first read only. The predicates read MixedFilterString when they are
                // evaluated, so changing the text needs no rebuild, but the labels keep the
                // language in use at that first read.
                if (_filterableFields == null)
                    _filterableFields = new List<FilterableDynaSearchField<CustomerDestinationDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<CustomerDestinationDynaSearchItem>(destination => destination.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                        new FilterableDynaSearchField<CustomerDestinationDynaSearchItem>(destination => destination.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                        new FilterableDynaSearchField<CustomerDestinationDynaSearchItem>(destination => destination.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label"), true),
                        new FilterableDynaSearchField<CustomerDestinationDynaSearchItem>(destination => destination.Name2.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name2.Label")),
                        new FilterableDynaSearchField<CustomerDestinationDynaSearchItem>(destination => destination.Name3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name3.Label")),
                        new FilterableDynaSearchField<CustomerDestinationDynaSearchItem>(destination => destination.Address.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Address.Label")),
                        new FilterableDynaSearchField<CustomerDestinationDynaSearchItem>(destination => destination.Cap.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label")),
                        new FilterableDynaSearchField<CustomerDestinationDynaSearchItem>(destination => destination.CityName.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.City.Label")),
                        new FilterableDynaSearchField<CustomerDestinationDynaSearchItem>(destination => destination.IsActive == true, App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"), true, true),
                    };
                return _filterableFields;
            }
        }

        public override void InitializeViewModel() { }
    }
}
