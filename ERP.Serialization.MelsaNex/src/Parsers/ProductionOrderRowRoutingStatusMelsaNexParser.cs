/*
 * Converts production order routing status records to and from their object model. Decode builds a
 * status with a sequence and start and end times, and falls back to the current time for missing
 * values. Encode reports the planned side from the status itself and the produced side from its
 * first non-deleted child.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class ProductionOrderRowRoutingStatusMelsaNexParser : BaseMelsaNexParser
    {
        public static ProductionOrderRowRoutingStatus Decode(ProductionOrderRowRoutingStatusObjectModel ProductionOrderRowRoutingStatusObjectModel)
        {
            if (ProductionOrderRowRoutingStatusObjectModel == null)
            {
                return null;
            }

            // A missing plannedTime or productionTime becomes DateTime.Now at decode time. Decode
            // sets no quantity, so plannedQuantity and producedQuantity are not read back.
            return new ProductionOrderRowRoutingStatus
            {
                Sequence = ProductionOrderRowRoutingStatusObjectModel.sequence,
                StartTime = ProductionOrderRowRoutingStatusObjectModel.plannedTime ?? DateTime.Now,
                EndTime = ProductionOrderRowRoutingStatusObjectModel.productionTime ?? DateTime.Now
            };
        }

        public static ProductionOrderRowRoutingStatusObjectModel Encode(ProductionOrderRowRoutingStatus entity)
        {
            if (entity == null)
            {
                return null;
            }

            // Planned time is read from StartTime, and production time and produced quantity come
            // from the first non-deleted child; with no children they are null and 0.
            var ProductionOrderRowRoutingStatusObjectModel = new ProductionOrderRowRoutingStatusObjectModel
            {
                sequence = entity.Sequence,
                plannedTime = entity.StartTime,
                productionTime = entity.ChildrenProductionOrderRowRoutingStatus.Where(x => !x.IsDeleted).Any() ? entity.ChildrenProductionOrderRowRoutingStatus.Where(x => !x.IsDeleted).First().EndTime : default(DateTime?),
                plannedQuantity = entity.Quantity,
                producedQuantity = entity.ChildrenProductionOrderRowRoutingStatus.Where(x => !x.IsDeleted).Any() ? entity.ChildrenProductionOrderRowRoutingStatus.Where(x => !x.IsDeleted).First().Quantity : 0
            };

            return ProductionOrderRowRoutingStatusObjectModel;
        }
    }
}
