/*
 * Computes the additional paper costs of a BOM. It first runs PaperCost with the same inputs, then
 * passes that paper cost, the net m2 from the BOM components, the sheet's gross m2 and the
 * quality's flute to PaperTypeCatalogModel.CalculateOtherCosts. It returns 0 whenever
 * PaperCost.ShouldCalculate is false, for example for marketed items.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.UserControls.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
	// Costi aggiuntivi della carta.
	public class PaperAdditionalCost : BaseCost
	{
		public PaperAdditionalCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
		{
		}

		protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId, decimal currentTotalCost = 0M, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
		{
			// The helper PaperCost is disposed after use, and its eligibility check also decides
			// whether this cost applies.
			using (var paperCost = new PaperCost(EstimatesBuilder))
			{
				if (paperCost.ShouldCalculate(isMarketed))
				{
					var paperCostValue = paperCost.Calculate(isMarketed, costId, quantity, date, customerId, destinationId, qualityId: qualityId);
					var networkM2 = BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Bom, quantity, true, null, null);
					var grossM2 = Bom.BomDetail.M2Sheet;

					if (!Bom.BomDetail.SalesRollSize.IsNullOrZero())
					{
						// With a sales roll size of 1400 mm and a sheet length of 2000 mm, the
						// gross area is 1.4 * 2 = 2.8 m2, which replaces the BOM's M2Sheet.
						grossM2 = Convert.ToDecimal(Bom.BomDetail.SalesRollSize.Value) / 1000M * (Convert.ToDecimal(Bom.BomDetail.SheetLength) / 1000);
					}

					// An explicit quality overrides the BOM's quality, and First throws if no
					// quality has that id.
					var productionQualityId = qualityId ?? Bom.BomDetail.ProductionQualityId;
					Quality quality = DbContext.Qualities.Where(x => x.Id == productionQualityId).First();

					return PaperTypeCatalogModel.CalculateOtherCosts(paperCostValue, networkM2, quality.FluteId.Value, grossM2, DbContext);
				}
			}

			return 0M;
		}
	}
}
