/*
 * Supplies the filter options for the customer list: text filters that match MixedFilterString
 * against one customer column each, a sales-agent filter, an active-only filter and one filter per
 * customer type. FilterableFields, FilterModel, AdvancedFilter and CustomerTypeComboItems are each
 * built on first read and then cached for the life of the view model. The agent filter reads
 * AgentId from the object returned by FilterModel, so the first read of FilterableFields also
 * creates the filter model. The customer-type filters depend on CustomerTypeComboItems, which is
 * loaded from the database on first use. The filter action given to the constructor is handed to
 * the base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.Customers;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The filter model, the field list and the advanced-filter control share this one instance, so
    /// a change made in one is seen by the others.
    /// </summary>
    public class CustomersFilterViewModel : BaseFilterViewModel<CustomerModel, Customer>
    {
        #region Properties

        /// <summary>
        /// Customer type id to its localized name, loaded once from the "CustomerTypes" combo box.
        /// </summary>
        private Dictionary<int, string> _customerTypeComboItems;

        /// <summary>
        /// Null until FilterableFields is first read; after that the same list is returned, and its
        /// labels keep the culture they were built in.
        /// </summary>
        private List<FilterableField<Customer>> _filterableFields;

        /// <summary>
        /// Created only by the FilterModel getter, which makes one CustomerFilterModel and returns
        /// that same instance on every later read.
        /// </summary>
        private BaseFilterModel<Customer, IGenericTable<ITableField>> _filterModel;

        private UserControl _advancedFilter;

        public Dictionary<int, string> CustomerTypeComboItems
        {
            get
            {
                if (_customerTypeComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Names are resolved in the culture active at first load and are not
                        // refreshed when the culture changes.
                        _customerTypeComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "CustomerTypes")
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }
                return _customerTypeComboItems;
            }
        }

        /// <summary>
        /// Built once. The agent filter holds a reference to the filter model, so later changes to
        /// AgentId are seen without rebuilding.
        /// </summary>
        public override List<FilterableField<Customer>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // Null if FilterModel is not a CustomerFilterModel; the agent predicate would
                    // then fail when evaluated.
                    var customerFilterModel = FilterModel as CustomerFilterModel;
                    // In the agent predicate, && binds tighter than ||, so it reads as (agent
                    // matches && AgentId != null) || AgentId == null. With AgentId null, every
                    // customer passes. With AgentId 5, only customers whose SalesAgentId or
                    // SalesAgent2Id is 5 pass.
                    _filterableFields = new List<FilterableField<Customer>>
                    {
                        new FilterableField<Customer>(customer =>
                            customer.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableField<Customer>(customer =>
                            customer.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                        new FilterableField<Customer>(customer =>
                            customer.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label")),
                        new FilterableField<Customer>(customer =>
                            customer.Name2.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name2.Label")),
                        new FilterableField<Customer>(customer =>
                            customer.Name3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name3.Label")),
                        new FilterableField<Customer>(customer =>
                            customer.Address.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Address.Label")),
                        new FilterableField<Customer>(customer =>
                            customer.PhoneNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label")),
                        new FilterableField<Customer>(customer =>
                            customer.FiscalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.FiscalCode.Label")),
                        new FilterableField<Customer>(customer =>
                            customer.VatNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label")),
                        new FilterableField<Customer>(customer =>
                            customer.Cap.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label")),
                        new FilterableField<Customer>(customer =>
                            customer.City.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.City.Label")),
                        new FilterableField<Customer>(customer =>
                            ((customer.SalesAgentId == customerFilterModel.AgentId) || customer.SalesAgent2Id == customerFilterModel.AgentId) && customerFilterModel.AgentId != null || customerFilterModel.AgentId == null,
                            App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"),false,true),
                        new FilterableField<Customer>(customer =>
                            customer.IsActive == true, App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"),true,true),

                    };
                    // Adds one filter per customer type, so the number of filters depends on the
                    // combo box entries.
                    foreach (var customerType in CustomerTypeComboItems)
                    {
                        // Each lambda captures its own loop variable, so each filter keeps its own
                        // type id.
                        _filterableFields.Add(new FilterableField<Customer>(customer =>
                            customer.CustomerTypeId == customerType.Key, $"{Properties.Resources.Entities_Delivery_Properties_AvailabilityType_Label} {customerType.Value}", isAdvanced: false));

                    }
                }
                return _filterableFields;
            }
        }

        public override BaseFilterModel<Customer, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel == null)
                {
                    // A single instance is kept, so any AgentId set on it through the advanced
                    // filter reaches the agent predicate that captured it.
                    _filterModel = new CustomerFilterModel(null);
                }
                return _filterModel;
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null)
                {
                    // The control receives this view model, so it works on the same FilterModel
                    // and FilterableFields that the list uses.
                    _advancedFilter = new CustomersAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// The action is handed to the base class unchanged; no fields are built here, because each
        /// one waits for its first read.
        /// </summary>
        public CustomersFilterViewModel(Action filter) : base(filter)
        {
            
        }

        #endregion Constructors
        /// <summary>
        /// Left empty, so a culture change does not rebuild the cached labels in FilterableFields
        /// or the names in CustomerTypeComboItems.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {

        }

        /// <summary>
        /// Left empty because the fields are built lazily by the FilterableFields getter.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {

        }
    }
}
