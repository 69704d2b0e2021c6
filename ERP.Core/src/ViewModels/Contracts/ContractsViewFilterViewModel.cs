/*
 * Holds the filter state for the contract list and exposes it as a lazily built list of predicate
 * fields over ContractItem. The predicates read this object's properties each time they run, not
 * copies taken when the list is built. So they always see the current dates, customer, product and
 * selected agent and commercial ids. The advanced filter control and the two selection view models
 * are each created on first access and then reused, and the control receives this instance.
 * CleanUpProperties resets the state after the base class's own cleanup.
 */
using ERP.Core.UserControls.Contracts;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.Commercials;
using ERP.Core.ViewModels.SalesAgents;
using ERP.Database.Views;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Contracts
{
    /// <summary>
    /// Filter definition for the contract list; each field is a predicate over ContractItem, and
    /// the date, customer, product, agent and commercial predicates pass everything while their
    /// value is unset.
    /// </summary>
    public class ContractsViewFilterViewModel : BaseViewFilterViewModel<ContractItem>
    {
        #region Attributes

        private List<FilterableViewField<ContractItem>> _filterableFields;
        private UserControl _advancedFilter;
        private CommercialSelectionViewModel _commercialSelectionViewModel;
        private SalesAgentSelectionViewModel _salesAgentSelectionViewModel;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _customerId;
        private int? _productId;
        #endregion

        #region Properties
        public override List<FilterableViewField<ContractItem>> FilterableFields
        {
            get
            {
                // Built on first read and cached. The predicates capture this instance rather than
                // values, so later changes to StartDate, CustomerId or the selections take effect
                // without rebuilding the list.
                if (_filterableFields is null)
                {
                    // Read once, when the fields are first built; a later change to this setting
                    // is not picked up by the Reference predicates.
                    var salesReference = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ContractReferences:Sales");
                    // && binds tighter than ||, so each date predicate reads as (in range and
                    // bound set) or bound unset. With StartDate 1 March, a contract dated 28
                    // February fails; with no StartDate, it passes. The product predicate passes a
                    // contract when any of its rows carries ProductId. The agent predicate checks
                    // both SalesAgentId and SalesAgent2Id against the selection, and it and the
                    // commercial one pass everything while nothing is selected. The two Reference
                    // fields share a group and split contracts by whether ReferenceId equals the
                    // sales setting, so each contract matches exactly one of them.
                    _filterableFields = new List<FilterableViewField<ContractItem>>() {
                        //Filterable ids
                        new FilterableViewField<ContractItem>(Contract => Contract.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                        new FilterableViewField<ContractItem>(Contract => Contract.CustomerReference.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Order.Properties.CustomerReference.Label")),
                        new FilterableViewField<ContractItem>(Contract => Contract.Date >= StartDate && StartDate != null || StartDate == null, ERP.Core.Properties.Resources.Entities_Default_Properties_From_Label, true),
                        new FilterableViewField<ContractItem>(Contract => Contract.Date <= EndDate && EndDate != null || EndDate == null, ERP.Core.Properties.Resources.Entities_Default_Properties_To_Label, true),

                        new FilterableViewField<ContractItem>(Contract => Contract.CustomerId == CustomerId || CustomerId == null, ERP.Core.Properties.Resources.Entities_Bom_Properties_CustomerFullName_Label),

                        new FilterableViewField<ContractItem>(Contract => Contract.CustomerCode.Contains(MixedFilterString), ERP.Core.Properties.Resources.Entities_Customer_Properties_CustomerCode_Label,true),
                        new FilterableViewField<ContractItem>(Contract => Contract.CustomerName1.Contains(MixedFilterString), ERP.Core.Properties.Resources.Entities_Customer_Properties_Name1_Label,true),

                        new FilterableViewField<ContractItem>(Contract =>Contract.ReferenceId == salesReference, ERP.Core.Properties.Resources.Entities_ContractView_Properties_ShowSalesContracts_Label, false, false, group: "Reference"),
                        new FilterableViewField<ContractItem>(Contract => Contract.ReferenceId != salesReference, ERP.Core.Properties.Resources.Entities_ContractView_Properties_ShowProdContracts_Label, false, false, group: "Reference"),

                        new FilterableViewField<ContractItem>(Contract => (ProductId == null) || (ProductId != null && Contract.ContractRowItems.Any(x => x.ProductId == ProductId )) , ERP.Core.Properties.Resources.Entities_Product_Properties_Product_Label, false, true),
                        
                        new FilterableViewField<ContractItem>(Contract => SalesAgentSelectionViewModel.SelectedIds.Contains(Contract.SalesAgentId) || SalesAgentSelectionViewModel.SelectedIds.Contains(Contract.SalesAgent2Id) || SalesAgentSelectionViewModel.SelectedIds.Count == 0, App.Resources.GetByKey("EntityTypes.SalesAgent.Label"), false, true),
                        new FilterableViewField<ContractItem>(Contract => CommercialSelectionViewModel.SelectedIds.Contains(Contract.CommercialId) || CommercialSelectionViewModel.SelectedIds.Count == 0, App.Resources.GetByKey("EntityTypes.Commercial.Label"), false, true),
                    };
                }

                return _filterableFields;
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter is null)
                {
                    // Created once and handed this instance, so the control edits the same state
                    // the predicates read.
                    _advancedFilter = new ContractsViewAdvancedFilter(this);
                }

                return _advancedFilter;
            }
        }

        public CommercialSelectionViewModel CommercialSelectionViewModel
        {
            get
            {
                if (_commercialSelectionViewModel == null)
                {
                    // Created on first access and kept, so the commercial predicate always checks
                    // the same selection the user edits.
                    _commercialSelectionViewModel = new CommercialSelectionViewModel(Properties.Resources.EntityTypes_Commercial_Label);
                }
                return _commercialSelectionViewModel;
            }
        }

        public SalesAgentSelectionViewModel SalesAgentSelectionViewModel
        {
            get
            {
                if (_salesAgentSelectionViewModel == null)
                {
                    // Kept for the lifetime of this object, like the commercial selection, so the
                    // agent predicate sees the ids chosen in the advanced filter.
                    _salesAgentSelectionViewModel = new SalesAgentSelectionViewModel(Properties.Resources.EntityTypes_SalesAgent_Label);
                }
                return _salesAgentSelectionViewModel;
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start date after the current end date is rejected and cleared, not kept, so
                // the range can never be inverted; with EndDate 10 March, setting 12 March leaves
                // StartDate null.
                if (EndDate >= value || EndDate == null)
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }
                // Called in both branches, so a rejected date still raises a notification and the
                // bound view shows the cleared value.
                NotifyPropertyChanged();
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirrors StartDate: an end date before the start date clears EndDate, so a start
                // of 10 March and an end of 8 March gives a null end.
                if (StartDate <= value || StartDate == null)
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }
                // Notifies even when the end date was rejected, matching StartDate.
                NotifyPropertyChanged();
            }
        }

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                // Stored without checks, and NotifyPropertyChanged is called even when the value
                // is unchanged. A null value makes the customer predicate pass every contract.
                _customerId = value;
                NotifyPropertyChanged();
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                // Null makes the product predicate pass every contract; any other value requires
                // at least one contract row with that product id.
                _productId = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The filter callback is passed to the base class, which runs it to refresh the list.
        /// </summary>
        public ContractsViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }
        #endregion
        public override void InitializeViewModel()
        {
        }

        #region Methods

        #region CleanUpProperties
        public override void CleanUpProperties()
        {
            // The base cleanup runs before this class's own fields are reset.
            base.CleanUpProperties();
            // EndDate is cleared first; clearing StartDate does not depend on EndDate, because a
            // null start is always accepted.
            EndDate = null;
            StartDate = null;
            // With CustomerId and ProductId null, their predicates pass everything again, so the
            // customer and product filters are lifted along with the dates.
            CustomerId = null;
            ProductId = null;
        }
        #endregion
        #endregion
    }
}
