using System;
using System.Data.Entity;
using System.Linq;
using ERP.Database;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Whether a sales agent can be put on a document: it exists, is not deleted and is in force
    /// today (after its effective date, before its expiration date, either being optional).
    /// </summary>
    public static class SalesAgentHelper
    {
        public static bool IsValidSalesAgent(SalesAgent salesAgent) => IsValidSalesAgent(salesAgent, DateTime.Today);

        public static bool IsValidSalesAgent(SalesAgent salesAgent, DateTime date) =>
            salesAgent != null
            && !salesAgent.IsDeleted
            && (!salesAgent.EffectiveDate.HasValue || salesAgent.EffectiveDate.Value.Date <= date.Date)
            && (!salesAgent.ExpirationDate.HasValue || salesAgent.ExpirationDate.Value.Date >= date.Date);

        /// <summary>
        /// The same check for an agent named by id; no id is no valid agent.
        /// </summary>
        public static bool IsValidSalesAgent(this int? salesAgentId)
        {
            if (!salesAgentId.HasValue || salesAgentId.Value == 0)
                return false;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return IsValidSalesAgent(dbContext.SalesAgents.AsNoTracking().FirstOrDefault(x => x.Id == salesAgentId.Value));
            }
        }
    }
}
