/*
 * Defines the free-text search of the planned routing status list. Each entry pairs a predicate on
 * an item with a localized label, and the filter callback given to the constructor is passed on to
 * the base class.
 */
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.PlannedProductionOrderRowRoutingStatus
{
    /// <summary>
    /// Search options for the planned routing status list, matched against the shared mixed filter text.
    /// </summary>
    public class PlannedProductionOrderRowRoutingStatusViewFilterViewModel : BaseViewFilterViewModel<PlannedProductionOrderRowRoutingStatusItem>
    {
        private List<FilterableViewField<PlannedProductionOrderRowRoutingStatusItem>> _filterableFields;

        public override List<FilterableViewField<PlannedProductionOrderRowRoutingStatusItem>> FilterableFields
        {
            get
            {
                // Built once. Each predicate reads MixedFilterString when it runs, so the current
                // text is used without rebuilding the list, and a field matches when it contains
                // the text as a substring.
                _filterableFields ??= new()
                {
                    new(x => x.MachineCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Machine.Properties.Code.Label")),
                    new(x => x.OrderNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OrderDocumentNumber.Label")),
                    new(x => x.CustomerCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.CustomerCode.Label")),
                    new(x => x.CustomerName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Customer.Properties.Name1.Label")),
                };

                return _filterableFields;
            }
        }

        public PlannedProductionOrderRowRoutingStatusViewFilterViewModel(Func<Task> filter) : base(filter)
        { }

        /// <summary>
        /// Nothing to prepare here; the fields are created on first read.
        /// </summary>
        public override void InitializeViewModel()
        { }
    }
}
