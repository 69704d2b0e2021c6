using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// A customer's statistical group and the groups above it.
    /// </summary>
    public static class CustomerStatisticalGroupHelper
    {
        /// <summary>
        /// The customer's group (level 0) and each group above it (1, 2...) up to the top one, as
        /// (level, group id); empty for a customer with no group. A loop in the groups stops at the
        /// first group met again.
        /// </summary>
        public static List<(int sequence, int CustomerStatisticalGroupId)> GetSequenceByCustomerId(ErpDatabaseContainer dbContext, int customerId)
        {
            var result = new List<(int sequence, int CustomerStatisticalGroupId)>();
            int? groupId = dbContext.Customers.Where(x => x.Id == customerId).Select(x => x.CustomersStatisticalGroupId).FirstOrDefault();
            int level = 0;
            while (groupId.HasValue && result.All(x => x.Item2 != groupId.Value))
            {
                result.Add((level++, groupId.Value));
                int currentId = groupId.Value;
                groupId = dbContext.CustomersStatisticalGroups.AsNoTracking()
                    .Where(x => x.Id == currentId && !x.IsDeleted)
                    .Select(x => x.FatherCustomerStatisticalGroupId)
                    .FirstOrDefault();
            }
            return result;
        }
    }
}
