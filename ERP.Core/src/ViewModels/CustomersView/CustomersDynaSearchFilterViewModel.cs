/*
 * Supplies the customer quick-search with its list of filterable fields, each pairing a localized
 * label with a predicate over CustomerDynaSearchItem. The list is built lazily on the first read
 * of FilterableFields and then reused. Every text predicate reads MixedFilterString when it is
 * evaluated, not when the list is built, so one cached list serves every search string typed
 * later. The filter callback received by the constructor is handed straight to the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.CustomersView
{
    public class CustomersDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<CustomerDynaSearchItem>
    {
        /// <summary>
        /// Null until the first read of FilterableFields; after that it holds the same list
        /// instance for the life of this view model.
        /// </summary>
        private List<FilterableDynaSearchField<CustomerDynaSearchItem>> _filterableFields;
        /// <summary>
        /// The callback is not stored here; it goes unchanged to the base constructor.
        /// </summary>
        public CustomersDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override List<FilterableDynaSearchField<CustomerDynaSearchItem>> FilterableFields
        {
            get
            {
                // Labels are resolved through App.Resources only at this first build, so they keep
                // the text found then. The sales-agent entry matches when either of two agent
                // descriptions contains the search text. The last entry ignores the search text
                // entirely and keeps only items whose IsActive equals true.
                if (_filterableFields == null)
                    _filterableFields = new List<FilterableDynaSearchField<CustomerDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label"), true),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.Name2.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name2.Label")),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.Name3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name3.Label")),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.Address.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Address.Label")),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.PhoneNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label")),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.FiscalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.FiscalCode.Label")),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.VatNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label")),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.CAP.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label")),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.CityName.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.City.Label")),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.SalesAgentDescription.Contains(MixedFilterString) || customer.SalesAgent2Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label")),
                        new FilterableDynaSearchField<CustomerDynaSearchItem>(customer => customer.IsActive == true, App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"),true,true),
                    };
                return _filterableFields;
            }
        }

        /// <summary>
        /// Nothing needs preparing beyond the lazily built field list, so the override is left
        /// empty.
        /// </summary>
        public override void InitializeViewModel() { }
    }
}
