/*
 * Computes the material cost that one product group adds to a BOM's routed components, priced from
 * one of four standard price columns chosen by costId. Components with a routing are put in
 * sequence order, and BomComponentModel's iteration supplies each one's machine quantity.
 * Processing materials are counted as inks and paints, which the BOM's theoretical counts can
 * replace. Each live routing material in the group is then priced against a quantity picked by its
 * product type or, failing that, its calculation basis. Calculation-basis ids and other settings
 * are read from AppSettings on every call, and the database is queried per material.
 */
using System;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ComboBoxItems = ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
	{
		/// <summary>
		/// Returns 0 when the BOM has no undeleted component with a routing, or when no routing
		/// material belongs to productGroupId.
		/// </summary>
		public static decimal GetBomRoutingMaterialCost(Bom bom, int productGroupId,
			decimal outputQuantity, ErpDatabaseContainer dbContext, int costId)
		{
			var bomComponents = bom.BomComponents
				.Where(x => x.BomRoutingId.HasValue && !x.IsDeleted)
				.OrderBy(x => x.BomRouting.Sequence)
				.ToList();

			decimal bomComponentsCost = 0;

			int numberOfMachineBomComponents = bomComponents.Count;

			int numberOfSheets = 0;

			int numberOfColors = 0;

			// The fill starts at the last slot and moves backwards, so the first quantity the
			// iteration reports lands at the highest index.
			int index = numberOfMachineBomComponents - 1;

			var quantities = new decimal[numberOfMachineBomComponents];
			// Each callback writes one slot. Array slot i is later read as the quantity of
			// bomComponents[i], the component at sequence position i.
			BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, bom, outputQuantity, 
				false, (bomComponent, machine, machineQuantity) =>
			 {
				 quantities[index] = machineQuantity;
				 index--;
			 }, null);
			var calculationBasisInkId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Ink");
			var calculationBasisPaintId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Paint");
			var calculationBasisOutputId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Output");
			var calculationBasisPacketId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Packet");
			var calculationBasisLayerId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Layer");
			var calculationBasisPalletId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Pallet");
			var calculationBasisLinearMeterId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:LinearMeter");
			var calculationBasisM2Id =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:M2");
			var calculationBasis1000OutputId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:1000Output");
			var calculationBasis1000FinishedGoodId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:1000FinishedGood");
			var calculationBasisFinishedGoodId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:FinishedGood");
			var calculationBasisInputId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:Input");
			var calculationBasisPerInkAndQuantityId =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CalculationBasisTypes:PerInkAndQuantity");
			var pklQuantity =
				AppSettings.GetValue<int>("ManufacturingInformations.PerInkAndQuantityCalculationBasisDeltaQuantity");
			var productTypeFinishedGood =
				ComboBoxItems.ProductGroupProductTypes.FinishedGood;
			var productTypeCutter =
				ComboBoxItems.ProductGroupProductTypes.Cutter;
			var productTypeColor =
				ComboBoxItems.ProductGroupProductTypes.Color;
			var productTypeCliche =
				ComboBoxItems.ProductGroupProductTypes.Cliche;
			var productTypePaperRoll =
				ComboBoxItems.ProductGroupProductTypes.PaperRoll;
			var productTypeFoldingCarton =
				ComboBoxItems.ProductGroupProductTypes.FoldingCarton;
			var productTypeCorrugatedSheet =
				ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
			var productTypeSemifinishedSheets =
				ComboBoxItems.ProductGroupProductTypes.SemifinishedSheets;
			var productTypeSemifinishedPrintedSheets =
				ComboBoxItems.ProductGroupProductTypes.SemifinishedPrintedSheets;
			var productTypeSemifinishedPieces =
				ComboBoxItems.ProductGroupProductTypes.SemifinishedPieces;
			var productTypePairedSemifinished =
				ComboBoxItems.ProductGroupProductTypes.PairedSemifinished;
			var productTypePallet =
				ComboBoxItems.ProductGroupProductTypes.Pallet;
			var productTypeCorrugatorMaterial =
				ComboBoxItems.ProductGroupProductTypes.CorrugatorMaterial;
			var productTypeConversionMaterial =
				ComboBoxItems.ProductGroupProductTypes.ConversionMaterial;
			var productTypePaint =
				ComboBoxItems.ProductGroupProductTypes.Paint;
			var productTypeTime =
				ComboBoxItems.ProductGroupProductTypes.Time;
			var bomRoutingMaterialTypeProcessing =
				AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");

			// Only Processing-type materials are counted here, with one database query per product
			// for each of the two type checks.
			foreach (var bomComponent in bomComponents)
			{
				var productIds = bomComponent.BomRouting.BomRoutingMaterials
					.Where(x => x.TypeId == bomRoutingMaterialTypeProcessing
								&& !x.IsDeleted)
					.Select(x => x.ProductId)
					.ToList();

				int numberOfContained = 0;

				int numberOfContained2 = 0;

				foreach (int productId in productIds)
				{
					// Color-type products add to numberOfSheets, which later serves as the ink
					// count for the Ink and PerInkAndQuantity bases.
					if (dbContext.Products.Any(x =>
							productId == x.Id && x.ProductGroup.Material.ProductTypeId == productTypeColor))
					{
						numberOfContained++;
					}
			
					// Paint-type products add to numberOfColors, which later serves as the count
					// for the Paint basis.
					if (dbContext.Products.Any(x =>
							productId == x.Id && x.ProductGroup.Material.ProductTypeId == productTypePaint))
					{
						numberOfContained2++;
					}
				}

				numberOfSheets += numberOfContained;
				numberOfColors += numberOfContained2;
			}

			// Counted inks are replaced by the BOM's theoretical InksNumber when none were counted
			// or the setting prefers it. A null or zero InksNumber leaves the count as it is,
			// except under the IsRalvoro customization, where it can set the count to 0.
			if (numberOfSheets == 0 || AppSettings.GetValue<bool>("Estimates.PreferTheoreticalInksNumber"))
			{
				if (!bom.BomDetail.InksNumber.IsNullOrZero() || CustomizedCode.IsRalvoro())
				{
					numberOfSheets = bom.BomDetail.InksNumber.GetValueOrDefault();
				}
			}

			// Paints follow the same rule as inks, driven by PaintsNumber and the
			// PreferTheoreticalPaintsNumber setting.
			if (numberOfColors == 0 || AppSettings.GetValue<bool>("Estimates.PreferTheoreticalPaintsNumber"))
			{
				if (!bom.BomDetail.PaintsNumber.IsNullOrZero() || CustomizedCode.IsRalvoro())
				{
					numberOfColors = bom.BomDetail.PaintsNumber.GetValueOrDefault();
				}
			}

			// This is set only at the end of a component's pass, so a component with NumberOut > 1
			// still uses M2Sheet itself, and only the components after it switch to
			// GetM2UnitFromBom.
			var calculateM2UnitOnEveryBomComponent = false;

			foreach (var bomComponent in bomComponents)
			{
				// This position indexes quantities, keeping each component paired with its machine
				// quantity.
				int componentIndex = bomComponents.IndexOf(bomComponent);
				// Every undeleted material with a product is priced here, not only Processing
				// ones.
				foreach (var bomRoutingMaterial in bomComponent.BomRouting.BomRoutingMaterials.Where(x => !x.IsDeleted && x.ProductId != 0))
				{
					// First throws if the product id has no row.
					var material = dbContext.Products.Where(x => x.Id == bomRoutingMaterial.ProductId)
						.Include("ProductGroup.Material").First();
					decimal materialCost = 0m;
					// An unmatched costId leaves the cost at 0. A null B, C or D price also counts
					// as 0.
					if (costId == CostModel.CostAId)
					{
						materialCost = material.StandardPrice;
					}
					if (costId == CostModel.CostBId)
					{
						materialCost = material.StandardPriceB.GetValueOrDefault();
					}
					if (costId == CostModel.CostCId)
					{
						materialCost = material.StandardPriceC.GetValueOrDefault();
					}
					if (costId == CostModel.CostDId)
					{
						materialCost = material.StandardPriceD.GetValueOrDefault();
					}

					decimal materialQuantity = bomRoutingMaterial.Quantity;
	
					// Quantity is converted to the main unit only when it is entered in the
					// product's alternative unit. A failed conversion keeps the unconverted value.
					if (bomRoutingMaterial.MeasureUnitId == material.AlternativeMeasureUnitId
						&& bomRoutingMaterial.MeasureUnitId != material.MainMeasureUnitId)
					{
						if (MeasureUnitsHelpers.TryConvert(bomRoutingMaterial.ProductId,
								material.AlternativeMeasureUnitId,
								material.MainMeasureUnitId,
								material.Dimension1 ?? 0,
								material.Dimension2 ?? 0,
								material.Grammage ?? 0,
								materialQuantity,
								out decimal converted))
						{
							materialQuantity = converted;
						}
					}

					// Materials from other product groups are skipped, so each call isolates one
					// group's share.
					if (productGroupId == material.ProductGroupId)
					{
						decimal outputQuantityBis = 0;
						// This is the quantity of the next component in sequence, or the final
						// outputQuantity for the last one. With quantities [1200, 1100, 1000],
						// component 0 uses 1100 and component 2 uses outputQuantity.
						if (componentIndex + 1 < quantities.Length)
						{
							outputQuantityBis = quantities[componentIndex + 1];
						}
						else
						{
							outputQuantityBis = outputQuantity;
						}
						// Color and paint materials ignore the calculation basis and scale with
						// sheet area. With m2Sheet 0.5, a component quantity of 1000,
						// materialQuantity 0.004 and cost 10, this gives 0.5 × 1000 × 0.004 × 10 =
						// 20.
						if (material.ProductGroup.Material.ProductTypeId == productTypeColor
							|| material.ProductGroup.Material.ProductTypeId == productTypePaint)
						{
							decimal m2Sheet = calculateM2UnitOnEveryBomComponent ? BomModel.GetM2UnitFromBom(bom) : bom.BomDetail.M2Sheet;
							decimal quantity1 = m2Sheet * quantities[componentIndex];
							bomComponentsCost += quantity1 * materialQuantity *
							                     materialCost;
						}
						else if (material.ProductGroup.Material.ProductTypeId == productTypeCliche ||
						         material.ProductGroup.Material.ProductTypeId == productTypeCutter)
						{
							// Cliches and cutters spread the purchase cost over the budget
							// quantity, and the routing quantity and standard price play no part.
							// With cost 500, budget 10000 and output 2000, this adds 100. Nothing
							// is added when either value is null or zero.
							if (!material.BudgetQuantity.IsNullOrZero() &&
							    !material.PurchaseCost.IsNullOrZero())
							{
								bomComponentsCost += material.PurchaseCost.Value / material.BudgetQuantity.Value *
								                     outputQuantity;
							}
						}
						else if (bomRoutingMaterial.CalculationBasisId == calculationBasisInkId)
						{
							// This basis costs per ink, using numberOfSheets after the theoretical
							// override.
							bomComponentsCost += materialQuantity * numberOfSheets *
							                     materialCost;
						}
						else if (bomRoutingMaterial.CalculationBasisId == calculationBasisPaintId)
						{
							bomComponentsCost += materialQuantity * numberOfColors *
							                     materialCost;
						}
						else if (bomRoutingMaterial.CalculationBasisId == calculationBasisOutputId)
						{
							// This basis uses the next step's quantity, while the FinishedGood
							// bases use the final outputQuantity.
							bomComponentsCost += materialQuantity * outputQuantityBis * materialCost;
						}
						else if (bomRoutingMaterial.CalculationBasisId == calculationBasis1000OutputId)
						{
							// The quantity is per thousand pieces. With materialQuantity 2 and
							// 5000 pieces, this gives 2 / 1000 × 5000 = 10 units times the cost.
							bomComponentsCost += materialQuantity / 1000 * outputQuantityBis * materialCost;
						}
						else if (bomRoutingMaterial.CalculationBasisId ==
						         calculationBasisFinishedGoodId)
						{
							bomComponentsCost += materialQuantity * outputQuantity * materialCost;
						}
						else if (bomRoutingMaterial.CalculationBasisId ==
						         calculationBasis1000FinishedGoodId)
						{
							bomComponentsCost += materialQuantity / 1000 * outputQuantity *
							                     materialCost;
						}
						else if (bomRoutingMaterial.CalculationBasisId ==
						         calculationBasisPacketId)
						{
							// A null or zero bundle size on this routing falls back to the last
							// component's routing. The bundle count is not rounded: 1000 pieces at
							// 250 per bundle gives 4, and 1100 pieces gives 4.4.
							int? quantityPerBundle =
								bomComponent.BomRouting.QuantityPerBundle.IsNullOrZero()
									? (int?)bomComponents.Last().BomRouting.QuantityPerBundle
									: bomComponent.BomRouting.QuantityPerBundle;
							if (!quantityPerBundle.IsNullOrZero())
							{
								decimal quantity1 = outputQuantityBis / quantityPerBundle.Value;
								bomComponentsCost += materialQuantity * quantity1 * materialCost;
							}
						}
						else if (bomRoutingMaterial.CalculationBasisId ==
						         calculationBasisLayerId)
						{
							int? quantityPerBundle;
							int? numberPerLayer;
							// Only QuantityPerBundle decides the fallback, and BundlesPerLayer
							// comes from the same routing even when it is null there. With 1000
							// pieces, 250 per bundle and 2 bundles per layer, this gives 2 layers.
							if (bomComponent.BomRouting.QuantityPerBundle.IsNullOrZero())
							{
								quantityPerBundle = bomComponents.Last().BomRouting.QuantityPerBundle;
								numberPerLayer = bomComponents.Last().BomRouting.BundlesPerLayer;
							}
							else
							{
								quantityPerBundle = bomComponent.BomRouting.QuantityPerBundle;
								numberPerLayer = bomComponent.BomRouting.BundlesPerLayer;
							}
							if (!quantityPerBundle.IsNullOrZero() &&
							    !numberPerLayer.IsNullOrZero())
							{
								decimal quantity1 = outputQuantityBis / quantityPerBundle.Value;
								decimal quantity2 = quantity1 / numberPerLayer.Value;
								bomComponentsCost += materialQuantity * quantity2 * materialCost;
							}
						}
						else if (bomRoutingMaterial.CalculationBasisId ==
						         calculationBasisPalletId)
						{
							// Pallets are whole units, so 1000 pieces at 400 per pallet gives 2.5,
							// rounded up to 3.
							int? quantityPerPallet =
								bomComponent.BomRouting.QuantityPerPallet
									.IsNullOrZero()
									? bomComponents.Last().BomRouting.QuantityPerPallet
									: bomComponent.BomRouting.QuantityPerPallet;
							if (!quantityPerPallet.IsNullOrZero())
							{
								decimal quantity =
									Math.Ceiling(outputQuantityBis / quantityPerPallet.Value);
								bomComponentsCost += materialQuantity * quantity * materialCost;
							}
						}
						else if (bomRoutingMaterial.CalculationBasisId ==
						         calculationBasisLinearMeterId)
						{
							int corrugatorMachineGroupId =
								AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
							int singleCorrugatorMachineGroupId =
								AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
							int bagsCorrugatorMachineGroupId =
								AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
							// First throws if the routing's machine is not found.
							int machineGroupId = dbContext.Machines
								.Where(x => x.Id == bomComponent.BomRouting.MachineId)
								.Select(x => x.MachineGroupId).First();

							decimal quantity = quantities[componentIndex];

							if (machineGroupId == corrugatorMachineGroupId ||
							    machineGroupId == singleCorrugatorMachineGroupId ||
							    machineGroupId == bagsCorrugatorMachineGroupId)
							{
								// For corrugator machine groups the quantity is passed by ref and
								// may be replaced before pricing. Other machines use the component
								// quantity as it is.
								CalculateCorrugatorQuantity(ref quantity, bom, null);
							}
							bomComponentsCost += materialQuantity * quantity * materialCost;
						}
						else if (bomRoutingMaterial.CalculationBasisId ==
						         calculationBasisM2Id)
						{
							// Unlike the color and paint branch, this reads the m² unit through
							// the database overload regardless of
							// calculateM2UnitOnEveryBomComponent, and scales by the final
							// outputQuantity.
							bomComponentsCost += materialQuantity *
							                     (BomModel.GetM2UnitFromBom(bom.Id, dbContext) *
							                      outputQuantity) * materialCost;
						}
						else if (bomRoutingMaterial.CalculationBasisId ==
						         calculationBasisInputId)
						{
							decimal quantity = quantities[componentIndex];
							bomComponentsCost += materialQuantity * quantity * materialCost;
						}
						else if (bomRoutingMaterial.CalculationBasisId == calculationBasisPerInkAndQuantityId)
						{
							// Each started block of pklQuantity pieces costs once per ink. With a
							// quantity of 2500, pklQuantity 1000 and 4 inks, this gives 3 × 4 = 12
							// units times the material quantity and cost. A zero setting throws
							// DivideByZeroException. Bases not matched above add nothing.
							decimal quantity = quantities[componentIndex];
							bomComponentsCost +=
								materialQuantity *
								Math.Ceiling(quantity / pklQuantity) *
								numberOfSheets * materialCost;
						}
					}
				}

				// The check runs after all of this component's materials are priced, so the switch
				// affects only later components.
				if (!calculateM2UnitOnEveryBomComponent && bomComponent.BomRouting.NumberOut > 1)
				{
					calculateM2UnitOnEveryBomComponent = true;
				}
			}

			return bomComponentsCost;
		}

	}
}
