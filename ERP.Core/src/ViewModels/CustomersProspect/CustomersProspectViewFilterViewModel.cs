/*
 * Defines what the prospect customers list can be filtered on. Text columns are matched against
 * MixedFilterString. There is an active flag, filters by commercial, sales agent and transport
 * area ids, and a pair of opposite filters on HasCommercialActivity. The field list is built once,
 * on first read. Its lambdas read MixedFilterString and the nullable id properties each time they
 * run, so values set later, such as by the CustomersProspectViewAdvancedFilter control, apply
 * without rebuilding the list. The filter callback given to the constructor goes to the base
 * class.
 */
using ERP.Core.UserControls.CustomersProspect;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.CustomersProspect
{
    public class CustomersProspectViewFilterViewModel : BaseViewFilterViewModel<CustomerItem>
    {
        /// <summary>
        /// Cache for FilterableFields; it stays null until the getter first runs.
        /// </summary>
        private List<FilterableViewField<CustomerItem>> _filterableFields;

        public override List<FilterableViewField<CustomerItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // The text fields pass true, false as their two flags. The active, commercial
                    // and agent fields pass true, true, and the transport area passes false, true.
                    // The two HasCommercialActivity entries pass false, false, plus the same
                    // property name as a fifth argument.
                    _filterableFields = new List<FilterableViewField<CustomerItem>>
                    {
                        new FilterableViewField<CustomerItem>(customer => customer.CustomerCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true, false),
                        new FilterableViewField<CustomerItem>(customer => customer.CustomerExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), true, false),
                        new FilterableViewField<CustomerItem>(customer => customer.CustomerName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label"), true, false),
                        new FilterableViewField<CustomerItem>(customer => customer.CustomerName2.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name2.Label"), true, false),
                        new FilterableViewField<CustomerItem>(customer => customer.CustomerName3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name3.Label"), true, false),
                        new FilterableViewField<CustomerItem>(customer => customer.CustomerAddress.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Address.Label"), true, false),
                        new FilterableViewField<CustomerItem>(customer => customer.CustomerPhoneNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"), true, false),
                        new FilterableViewField<CustomerItem>(customer => customer.CustomerFiscalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.FiscalCode.Label"), true, false),
                        new FilterableViewField<CustomerItem>(customer => customer.CustomerVatNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label"), true, false),
                        new FilterableViewField<CustomerItem>(customer => customer.CustomerCap.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"), true, false),
                        new FilterableViewField<CustomerItem>(customer => customer.CityName.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.City.Label"), true, false),
                        new FilterableViewField<CustomerItem>(customer => customer.IsActive, App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"), true, true),
                        new FilterableViewField<CustomerItem>(customer => CommercialId == null || (CommercialId != null && (customer.CommercialId == CommercialId || customer.Commercial2Id == CommercialId || customer.Commercial3Id == CommercialId)), App.Resources.GetByKey("Entities.Customer.Properties.Commercial.Label"), true, true),
                        // Has both, so it will build a query with the union condition among them
                        new FilterableViewField<CustomerItem>(customer => AgentId == null || (AgentId != null && ( customer.SalesAgentId == AgentId || customer.SalesAgent2Id == AgentId)), App.Resources.GetByKey("EntityTypes.SalesAgent.Label"), true, true),
                        new FilterableViewField<CustomerItem>(customer => TransportAreaId == null || (TransportAreaId != null && ( customer.TransportAreaId == TransportAreaId || customer.CustomerDestinationItems.Any(y => y.DestinationTransportAreaId == TransportAreaId))), App.Resources.GetByKey("Entities.Customer.Properties.TransportArea.Label"), false, true),
                        new FilterableViewField<CustomerItem>(customer => customer.HasCommercialActivity, App.Resources.GetByKey("Entities.Customer.Properties.HasCommercialActivity.Label"), false, false, nameof(CustomerItem.HasCommercialActivity)),
                        new FilterableViewField<CustomerItem>(customer => !customer.HasCommercialActivity, App.Resources.GetByKey("Entities.Customer.Properties.HasNoCommercialActivity.Label"), false, false, nameof(CustomerItem.HasCommercialActivity)),
                    };
                }

                return _filterableFields;
            }
        }

        /// <summary>
        /// Created on first read with this view model passed in, then reused. The backing field is
        /// declared further down.
        /// </summary>
        public override System.Windows.Controls.UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null)
                    _advancedFilter = new CustomersProspectViewAdvancedFilter(this);

                return _advancedFilter;
            }
        }

        #region Assignee

        private int? _commercialId;

        /// <summary>
        /// When null, the commercial filter matches every customer. When set, for example to 5, it
        /// matches customers who have 5 as CommercialId, Commercial2Id or Commercial3Id.
        /// </summary>
        public int? CommercialId
        {
            get { return _commercialId; }
            set
            {
                // The setter raises a change notification but does not run the filter itself, and
                // it also notifies when the value is unchanged.
                _commercialId = value;
                NotifyPropertyChanged(nameof(CommercialId));
            }
        }

        private int? _agentId;

        /// <summary>
        /// When null, the agent filter matches every customer. When set, it matches customers who
        /// have the id as either SalesAgentId or SalesAgent2Id.
        /// </summary>
        public int? AgentId
        {
            get { return _agentId; }
            set
            {
                _agentId = value;
                NotifyPropertyChanged(nameof(AgentId));
            }
        }

        private int? _transportAreaId;

        /// <summary>
        /// When null, the transport area filter matches every customer. When set, it matches
        /// customers whose own TransportAreaId is the id, or who have any destination item in that
        /// area.
        /// </summary>
        public int? TransportAreaId
        {
            get { return _transportAreaId; }
            set
            {
                _transportAreaId = value;
                NotifyPropertyChanged(nameof(TransportAreaId));
            }
        }

        #endregion Assignee

        #region CustomConstructor

        /// <summary>
        /// The callback is handed to the base class. The list view model passes its BuildList here.
        /// </summary>
        public CustomersProspectViewFilterViewModel(Func<Task> filter) : base(filter) { }

        private System.Windows.Controls.UserControl _advancedFilter;
        #endregion CustomConstructor

        #region Overrides

        /// <summary>
        /// Nothing to set up here, since the filter fields come from the lazy FilterableFields
        /// getter.
        /// </summary>
        public override void InitializeViewModel() { }

        #endregion Overrides
    }
}
