using System;
using System.Linq;

using ERP.Database;

namespace ERP.Core.Helpers
{
    /// <summary>
    /// The lead-time warnings <see cref="OrderLeadTimeHelper.CheckAndGetErrors"/> finds for an order's
    /// row when the shipping date is the master date. Each kind of clash has its own slot; a null
    /// slot means no such warning.
    /// </summary>
    public class ShippingDateMasterErrors
    {
        public ShippingDateMasterErrors( ErpDatabaseContainer dbContext, Order order )
        {
            var customerId = order?.CustomerId ?? 0;
            Customer = dbContext.Customers.Where( x => x.Id == customerId ).FirstOrDefault();
        }

        /// <summary>The order's customer, whose lead-time settings the checks read.</summary>
        public Customer Customer { get; }

        public ShippingDateMasterOrderProductionDelayError ProductionDelayError { get; set; }
        public ShippingDateMasterOrderMachineLoadError MachineLoadError { get; set; }
        public ShippingDateMasterOrderShippingProductionDelayError ShippingProductionDelayError { get; set; }
        public ShippingDateMasterOrderShippingDelayError ShippingDelayError { get; set; }

        public bool HasErrors => ProductionDelayError != null || MachineLoadError != null || ShippingProductionDelayError != null || ShippingDelayError != null;

        /// <summary>A customer whose lead times block the order keeps it from being saved while warnings remain.</summary>
        public bool ShouldPreventSave => Customer?.IsLeadTimeBlocking ?? false;
    }

    public abstract class ShippingDateMasterError
    {
        /// <summary>The warning's text, with the suggested date.</summary>
        public string Error { get; set; }
        public DateTime ProductionOrderRowDate { get; set; }
    }

    /// <summary>The order date is too close to the production date.</summary>
    public class ShippingDateMasterOrderProductionDelayError : ShippingDateMasterError
    {
        public DateTime OrderDate { get; set; }
        public int Delay { get; set; }
    }

    /// <summary>The production date is before the date the machines' load allows.</summary>
    public class ShippingDateMasterOrderMachineLoadError : ShippingDateMasterError
    {
        public DateTime MachineLoadDate { get; set; }
    }

    /// <summary>The shipping date is too close to the production of a product to assemble.</summary>
    public class ShippingDateMasterOrderShippingProductionDelayError : ShippingDateMasterError
    {
        public DateTime ShippingDate { get; set; }
        public decimal Delay { get; set; }
    }

    /// <summary>The shipping date is too close to the production date.</summary>
    public class ShippingDateMasterOrderShippingDelayError : ShippingDateMasterError
    {
        public DateTime ShippingDate { get; set; }
        public decimal Delay { get; set; }
    }
}
