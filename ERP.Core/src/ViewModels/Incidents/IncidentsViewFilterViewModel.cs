/*
 * Supplies the incident list's filter definitions: a cached list of predicates over IncidentItem,
 * each labelled from App.Resources, plus an advanced filter control created for this view model.
 * The predicates close over this instance, so they read the current Date, id and Type properties
 * and MixedFilterString whenever they run, not when the list is built. Each property setter raises
 * a change notification, which a bound control can observe.
 */
using ERP.Core.UserControls.Containers;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.UserControls.Incidents;

namespace ERP.Core.ViewModels.Incidents
{
    public class IncidentsViewFilterViewModel : BaseViewFilterViewModel<IncidentItem>
    {
        List<FilterableViewField<IncidentItem>> _filterableFields;
        public override List<FilterableViewField<IncidentItem>> FilterableFields
        {
            get
            {
                // The list is built on first access only, and later reads return the same
                // instance, so its fields are created once per view model.
                if (_filterableFields == null)
                {
                    // Entries with two lambdas take a guard and a predicate. Each guard here
                    // passes only when IsNullOrZero returns false for the matching property. For
                    // example, CustomerId 5 gives a true guard and keeps items whose CustomerId is
                    // 5. The date predicate also keeps items with no DocumentDate. DateTime
                    // equality compares the full value, so a Date with a time part matches only
                    // that exact instant.
                    _filterableFields = new List<FilterableViewField<IncidentItem>>()
                    {
                        new FilterableViewField<IncidentItem>(x => x.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                        new FilterableViewField<IncidentItem>(x => x.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                        new FilterableViewField<IncidentItem>(() => Date != null, x => x.DocumentDate == null || x.DocumentDate == Date, App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label")),
                        new FilterableViewField<IncidentItem>(() => CustomerId.IsNullOrZero() == false, x => x.CustomerId == CustomerId, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Customers.Text")),
                        new FilterableViewField<IncidentItem>(() => ProductId.IsNullOrZero() == false, x => x.ProductId == ProductId, App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.Product.Label")),
                        new FilterableViewField<IncidentItem>(() => IncidentReasonId.IsNullOrZero() == false, x => x.IncidentReasonId == IncidentReasonId, App.Resources.GetByKey("Views.MainWindow.Menu.Items.IncidentReasons.Text")),
                        new FilterableViewField<IncidentItem>(x => x.IsClosed == false, App.Resources.GetByKey("Entities.Container.Properties.ShowOpen.Label"), group: "IsCLosed"),
                        new FilterableViewField<IncidentItem>(x => x.IsClosed == true, App.Resources.GetByKey("Entities.Container.Properties.ShowClosed.Label"), group: "IsCLosed"),
                        new FilterableViewField<IncidentItem>(() => SupplierId.IsNullOrZero() == false, x => x.SupplierId == SupplierId, App.Resources.GetByKey("Views.MainWindow.Menu.Items.Suppliers.Text")),
                        new FilterableViewField<IncidentItem>(() => Type.IsNullOrZero() == false, x => x.Type == Type, App.Resources.GetByKey("Entities.Default.Properties.Type.Label")),
                        new FilterableViewField<IncidentItem>(() => SalesAgentId.IsNullOrZero() == false, x => x.SalesAgentId == SalesAgentId || x.SalesAgent2Id == SalesAgentId, App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label")),
                        new FilterableViewField<IncidentItem>(() => CommercialId.IsNullOrZero() == false, x => x.CommercialId == CommercialId || x.Commercial2Id == CommercialId || x.Commercial3Id == CommercialId, App.Resources.GetByKey("Entities.Customer.Properties.Commercial.Label")),
                    };
                }
                return _filterableFields;
            }
        }

        UserControl _advancedFilter;
        public override UserControl AdvancedFilter
        {
            get
            {
                // The control is created once and then reused. It is handed this view model so it
                // works on the same property state the predicates read.
                if (_advancedFilter == null)
                {
                    _advancedFilter = new IncidentsViewAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        /// <summary>
        /// The filter delegate goes straight to the base class, and this class keeps no reference
        /// of its own to it.
        /// </summary>
        public IncidentsViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        public override void InitializeViewModel()
        {
        }


        DateTime? _date;
        /// <summary>
        /// As with the other filter properties, every assignment raises a change notification, even
        /// when the value is unchanged.
        /// </summary>
        public DateTime? Date { get { return _date; } set { _date = value; NotifyPropertyChanged(); } }

        int? _customerId;
        public int? CustomerId { get { return _customerId; } set { _customerId = value; NotifyPropertyChanged(); } }

        int? _supplierId;
        public int? SupplierId { get { return _supplierId; } set { _supplierId = value; NotifyPropertyChanged(); } }

        int? _productId;
        public int? ProductId { get { return _productId; } set { _productId = value; NotifyPropertyChanged(); } }

        int? _incidentReasonId;
        public int? IncidentReasonId { get { return _incidentReasonId; } set { _incidentReasonId = value; NotifyPropertyChanged(); } }

        int? _type;
        public int? Type { get { return _type; } set { _type = value; NotifyPropertyChanged(); } }

        int? _salesAgentId;
        /// <summary>
        /// The sales agent predicate compares this against both SalesAgentId and SalesAgent2Id, so
        /// an item matches on either column.
        /// </summary>
        public int? SalesAgentId { get { return _salesAgentId; } set { _salesAgentId = value; NotifyPropertyChanged(); } }

        int? _commercialId;
        /// <summary>
        /// The commercial predicate compares this against CommercialId, Commercial2Id and
        /// Commercial3Id, so an item matches on any one of the three.
        /// </summary>
        public int? CommercialId { get { return _commercialId; } set { _commercialId = value; NotifyPropertyChanged(); } }
    }
}
