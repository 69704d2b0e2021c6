namespace ERP.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ERP.Database;

    /// <summary>
    /// The system status of the tools (cutters) and stereos (printing plates) that a BOM's routings use.
    /// </summary>
    public static class SystemStatusHelper
    {
        /// <summary>
        /// Hands warn one message ("product code: status") for each tool or stereo of the BOM whose
        /// system status is not available; true when there was any.
        /// </summary>
        public static bool ShouldWarnSystemStatus(ErpDatabaseContainer dbContext, int bomId, Action<string> warn)
        {
            var materials = dbContext.BomComponents
                .Where(x => x.BomId == bomId && !x.IsDeleted && x.BomRouting != null)
                .SelectMany(x => x.BomRouting.BomRoutingMaterials)
                .Where(x => !x.IsDeleted);
            List<int> productIds = materials.Select(x => x.ProductId)
                .Concat(materials.Where(x => x.StereoProductId != null).Select(x => x.StereoProductId.Value))
                .Distinct().ToList();

            var messages = dbContext.Tools
                .Where(x => !x.IsDeleted && productIds.Contains(x.ProductId) && x.SystemStatus != null && !x.SystemStatus.IsAvailable)
                .Select(x => x.Product.Code + ": " + x.SystemStatus.Description)
                .ToList()
                .Concat(dbContext.StereoDefinitions
                    .Where(x => !x.IsDeleted && productIds.Contains(x.ProductId) && x.SystemStatus != null && !x.SystemStatus.IsAvailable)
                    .Select(x => x.Product.Code + ": " + x.SystemStatus.Description)
                    .ToList())
                .Distinct()
                .ToList();

            foreach (var message in messages)
                warn(message);

            return messages.Any();
        }
    }
}
