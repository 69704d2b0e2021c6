/*
 * Totals the purchase catalog cost of every subcontracted work in the BOM at the requested
 * quantity. For each component the subcontractor iterator reports, it loads the work record to get
 * its supplier. It asks the catalog for today's per-unit price for that supplier, work and the
 * BOM's product at the component's quantity, and adds price times quantity to the running total.
 */
#region

using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Domain.Helpers;
using CatalogHelpers = ERP.Domain.Helpers.CatalogHelpers;
using System;
using System.Linq;
using System.Windows.Controls;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Utilities;

#endregion

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    public class SubcontractorWorkCost : BaseCost
    {
        public override bool CanOpenInfos => true;

        public SubcontractorWorkCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = Decimal.Zero,
            bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            decimal cost = 0;

            BomComponentModel.IterateBomSubcontractorWorks(DbContext, Bom, quantity, delegate (Database.BomComponent bomComponent, decimal productQuantity)
            {
                // First throws InvalidOperationException if the routing refers to a work id with
                // no record.
                var subcontractorWork = DbContext.SubcontractorWorks.Where(x => x.Id == bomComponent.BomRouting.SubcontractorWorkId).First();
                int? supplierId = subcontractorWork.SupplierId;
                int? plantId = subcontractorWork.PlantId;

                // A component without a product (null or zero id) is skipped.
                if (!bomComponent.ProductId.IsNullOrZero())
                {
                    // Today's date is used for both date arguments. A null supplier or work id
                    // becomes 0.
                    CatalogHelpers.PurchaseCatalogResult catalogResult = CatalogHelpers.PurchaseCatalogRowHelper.GetCatalogPrice(DateTime.Now.Date, DateTime.Now.Date, supplierId.GetValueOrDefault(), bomComponent.BomRouting.SubcontractorWorkId.GetValueOrDefault(), Bom.ProductId, productQuantity);

                    // A missing catalog row counts as zero cost. Example: a unit price of 0.8 at a
                    // quantity of 500 adds 400.
                    decimal unitCost = catalogResult?.CurrentValuePerUnit ?? decimal.Zero;
                    cost += unitCost * productQuantity;
                }
            });
            return cost;
        }

        public override UserControl GetInfosUserControl()
        {
            return new SubcontractorWorkCostInfos(this);
        }
    }
}
