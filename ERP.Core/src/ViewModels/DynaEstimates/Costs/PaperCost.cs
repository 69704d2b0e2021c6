/*
 * Computes the paper cost of a BOM through PaperTypeCatalogModel.CalulateCost for the given date.
 * The inputs are the net m2 returned by its components, the sheet width and length, and the
 * production quality. ShouldCalculate gates the cost: it applies only to non-marketed items that
 * have a production quality and sheets not supplied by the customer. At least one active routed
 * component must also run on a machine whose group is one of the corrugator groups read from
 * settings. PaperAdditionalCost reuses this class for both its gate and its base value.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
	// Costo fisso per carta.
	public class PaperCost : BaseCost
	{
		public override bool CanOpenInfos => true;

		public PaperCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
		{
		}

		protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
			decimal currentTotalCost = 0M, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
		{
			if (ShouldCalculate(isMarketed))
			{
				var networkM2 = BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Bom, quantity, true, null, null);
				// When a sales roll size is set, it replaces the sheet width, matching the gross
				// area used in PaperAdditionalCost.
				var sheetWidth = Bom.BomDetail.SalesRollSize.IsNullOrZero() ? Bom.BomDetail.SheetWidth : Bom.BomDetail.SalesRollSize.Value;
				var productionQualityId = qualityId ?? Bom.BomDetail.ProductionQualityId;

				return PaperTypeCatalogModel.CalulateCost(productionQualityId, networkM2, sheetWidth, Bom.BomDetail.SheetLength, costId, DbContext, date, date,
					paperCostDetail =>
					{
						if (MathExtensions.IsNullOrZero(paperCostDetail.CatalogCost)) ErrorMessage = ErrorMessage + paperCostDetail.PaperType.Code + ": " + Core.Properties.Resources.Entities_Costs_Validator_CARTA_CostIsZero_Label + Environment.NewLine;
					});
				}

			return 0M;
		}

		public bool ShouldCalculate(bool isMarketed)
        {
			if (isMarketed) return false;

			// These group and availability ids come from application settings, so which machine
			// groups count as corrugators is configured rather than fixed here.
			int corrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
			int singleCorrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
			int bagsCorrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
			int customerSuppliedSheetAvailabilityTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:CustomerSupplied");

			if (!MathExtensions.IsNullOrZero(Bom.BomDetail.ProductionQualityId) && Bom.BomDetail.SheetAvailabilityId != customerSuppliedSheetAvailabilityTypeId)
			{
				// Deleted components and components without routing are ignored, and the remaining
				// machine ids are mapped to their distinct group ids.
				var machineIds = Bom.BomComponents.Where(x => x.BomRouting != null && !x.IsDeleted).Select(x => x.BomRouting.MachineId).ToList();
				var machineGroupIds = DbContext.Machines.Where(x => machineIds.Contains(x.Id)).Select(x => x.MachineGroupId).Distinct().ToList();

				if (machineGroupIds.Any(x => x == corrugator || x == bagsCorrugator || x == singleCorrugator))
				{
					return true;
				}
			}

			return false;
		}

        public override UserControl GetInfosUserControl() => new PaperCostInfos(this);
	}
}
