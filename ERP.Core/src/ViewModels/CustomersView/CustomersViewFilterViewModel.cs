/*
 * Defines how the customer list can be searched. One group of entries does a substring match of
 * the shared MixedFilterString against text columns: code, external code, three names, address,
 * phone, fiscal code, VAT number, CAP and city. A second group compares customer ids with the
 * filter's own nullable properties: commercial, sales agent, block, statistical group and
 * transport area. CustomersViewAdvancedFilter receives this instance and works on those id
 * properties. Every id predicate treats a null filter value as "match all", so unset pickers never
 * exclude rows. The field list and the advanced filter control are both built on first read and
 * reused.
 */
using ERP.Core.UserControls.CustomersView;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.CustomersView
{
	public class CustomersViewFilterViewModel : BaseViewFilterViewModel<CustomerItem>
	{
		private List<FilterableViewField<CustomerItem>> _filterableFields;
		public override List<FilterableViewField<CustomerItem>> FilterableFields
		{
			get
			{
				// The lambdas capture this instance and read CommercialId, AgentId and the other
				// ids at evaluation time. Later changes to those properties take effect without
				// rebuilding the list.
				if (_filterableFields == null)
				{
					// For example, with CommercialId = 7 a customer passes if CommercialId,
					// Commercial2Id or Commercial3Id equals 7. A customer whose only link to 7 is
					// Commercial2Id still passes. With CommercialId null, every customer passes.
					// The transport area entry also passes a customer when any of its
					// CustomerDestinationItems has that DestinationTransportAreaId, even if the
					// customer's own TransportAreaId differs.
					_filterableFields = new List<FilterableViewField<CustomerItem>>
					{
						new FilterableViewField<CustomerItem>(customer => customer.CustomerCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
						new FilterableViewField<CustomerItem>(customer => customer.CustomerExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), true),
						new FilterableViewField<CustomerItem>(customer => customer.CustomerName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label"), true),
						new FilterableViewField<CustomerItem>(customer => customer.CustomerName2.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name2.Label"), true),
						new FilterableViewField<CustomerItem>(customer => customer.CustomerName3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name3.Label"), true),
						new FilterableViewField<CustomerItem>(customer => customer.CustomerAddress.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Address.Label"), true),
						new FilterableViewField<CustomerItem>(customer => customer.CustomerPhoneNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"), true),
						new FilterableViewField<CustomerItem>(customer => customer.CustomerFiscalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.FiscalCode.Label"), true),
						new FilterableViewField<CustomerItem>(customer => customer.CustomerVatNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label"), true),
						new FilterableViewField<CustomerItem>(customer => customer.CustomerCap.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"), true),
						new FilterableViewField<CustomerItem>(customer => customer.CityName.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.City.Label"), true),
						new FilterableViewField<CustomerItem>(customer => customer.IsActive == true, App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"), true, true),
						new FilterableViewField<CustomerItem>(customer => CommercialId == null || CommercialId != null && (customer.CommercialId == CommercialId || customer.Commercial2Id == CommercialId || customer.Commercial3Id == CommercialId), App.Resources.GetByKey("Entities.Customer.Properties.Commercial.Label"), true, true),
						new FilterableViewField<CustomerItem>(customer => AgentId == null || AgentId != null && (customer.SalesAgentId == AgentId || customer.SalesAgent2Id == AgentId), App.Resources.GetByKey("EntityTypes.SalesAgent.Label"), true, true),
						new FilterableViewField<CustomerItem>(customer => BlockingId == null || BlockingId != null && customer.BlockId == BlockingId, App.Resources.GetByKey("Entities.Customer.Properties.Block.Label"), false, true),
						new FilterableViewField<CustomerItem>(customer => StatisticalGroupId == null || StatisticalGroupId != null && customer.StatisticalGroupId == StatisticalGroupId, App.Resources.GetByKey("Entities.Customer.Properties.StatisticalGroup.Label"), false, true),
						new FilterableViewField<CustomerItem>(customer => TransportAreaId == null || TransportAreaId != null && (customer.TransportAreaId == TransportAreaId || customer.CustomerDestinationItems.Any(y => y.DestinationTransportAreaId == TransportAreaId)), App.Resources.GetByKey("Entities.Customer.Properties.TransportArea.Label"), false, true),
					};
				}
				return _filterableFields;
			}
		}

		private UserControl _advancedFilter;

		public override UserControl AdvancedFilter
		{
			get
			{
				// Built once and handed this filter model, so the control edits the same id
				// properties the predicates read.
				if (_advancedFilter is null)
				{
					_advancedFilter = new CustomersViewAdvancedFilter(this);
				}
				return _advancedFilter;
			}
		}

		private int? _commercialId;
		/// <summary>
		/// Null means no commercial filter. A value matches any of the customer's three commercial
		/// slots.
		/// </summary>
		public int? CommercialId
		{
			get => _commercialId;
			set
			{
				_commercialId = value;
				NotifyPropertyChanged();
			}
		}

		private int? _agentId;
		/// <summary>
		/// Null disables the agent filter. A value matches SalesAgentId or SalesAgent2Id.
		/// </summary>
		public int? AgentId
		{
			get => _agentId;
			set
			{
				_agentId = value;
				NotifyPropertyChanged();
			}
		}

		private int? _blockingId;
		/// <summary>
		/// Compared only with the customer's BlockId, and null lets every customer through.
		/// </summary>
		public int? BlockingId
		{
			get => _blockingId;
			set
			{
				_blockingId = value;
				NotifyPropertyChanged();
			}
		}

		private int? _transportAreaId;
		/// <summary>
		/// Compared with the customer's own transport area and with each destination's area.
		/// </summary>
		public int? TransportAreaId
		{
			get => _transportAreaId;
			set
			{
				_transportAreaId = value;
				NotifyPropertyChanged();
			}
		}

		private int? _statisticalGroupId;
		/// <summary>
		/// A single-column match against StatisticalGroupId, ignored when null.
		/// </summary>
		public int? StatisticalGroupId
		{
			get => _statisticalGroupId;
			set
			{
				_statisticalGroupId = value;
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// The filter callback goes straight to the base class, so nothing here decides when
		/// filtering is applied.
		/// </summary>
		public CustomersViewFilterViewModel(System.Func<System.Threading.Tasks.Task> filter) : base(filter)
		{
		}

		public override void InitializeViewModel()
		{
		}
	}
}
