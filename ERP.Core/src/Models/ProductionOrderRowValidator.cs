/*
 * Validates a production order row model with FluentValidation: simple field rules come first,
 * then custom rules that each open their own short-lived database context and add failures to the
 * shared validation context. The custom rules check four things: corrugator sheet and flute
 * production limits, product and BOM quantity limits, a holiday check on the production date that
 * is registered only under one customisation flag, and a contract row's expiry date and quantity.
 * The rules do not depend on one another, so a single row can collect failures from several of
 * them; a return exits only the rule it sits in.
 */
using System;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using ERP.Core.Properties;
using Humanizer;
using System.ComponentModel;
using ERP.Core.Helpers;
using ERP.Domain.Helpers;
using System.Data.Entity;
using ERP.Core.Components;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    /// <summary>
    /// The generic model wraps the ProductionOrderRow entity; several custom rules cast it to
    /// ProductionOrderRowModel to reach BomModel and the BOM quantity helpers.
    /// </summary>
    public class ProductionOrderRowValidator : AbstractValidator<BaseModel<ProductionOrderRow, IGenericTable<ITableField>>>
    {
        #region Constructors
        /// <summary>
        /// Every rule is registered here, once per validator instance, so flags read in this
        /// constructor fix which rules that instance holds.
        /// </summary>
        public ProductionOrderRowValidator()
        {
            #region Rules
            // A product is required: both null and the zero id are rejected, and WithName sets the
            // label shown in messages.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.ProductId).NotNull().NotEqual(0)
                .WithName(Resources.Entities_Product_Properties_Product_Label);
            // Quantity must be present and strictly positive, so 0 fails here even though the
            // custom rules below also test it.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.Quantity).NotNull()
                .GreaterThan(decimal.Zero).WithName(Resources.Entities_Order_Properties_Qt_Label);
            // DateTime.MinValue is the default for an unset DateTime, so it counts as a missing
            // production date.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.ProductionDate).NotNull()
                .NotEqual(DateTime.MinValue).WithName(Resources.ComboBoxes_ContractReferences_Items_Production);
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CustomerReference).MaximumLength(50)
                .WithName(Resources.Entities_Order_Properties_CustomerReference_Label);
            // Only int.MaxValue itself fails this bound.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CustomerReferenceRow).LessThan(int.MaxValue)
                .WithName(Resources.Entities_Default_Properties_RowNumber_Label);
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CustomerReferenceDate).NotEqual(DateTime.MinValue).WithName(Resources.Entities_Default_Properties_Date_Label);
            // The optional reference ids below reject only 0; a null value is not equal to 0 and
            // passes.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.ContractRowId).NotEqual(0)
                .WithName(Resources.Entities_SalesOrder_Properties_Contract_Label);
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.QuoteRowId).NotEqual(0)
                .WithName(Resources.Entities_Estimate_Properties_Quote_Label);
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CertificationId).NotEqual(0)
                .WithName(Resources.Entities_Product_Properties_Certification_Label);
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.DeclarationId).NotEqual(0)
                .WithName(Resources.Entities_Product_Properties_Declaration_Label);
            // Quality, unlike the other reference ids, must also be non-null.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.QualityId).NotEqual(0).NotNull()
                .WithName(Resources.Entities_Product_Properties_Quality_Label);
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.ToolId).NotEqual(0).WithName("Tool");

            // The cast gives the rule access to BomModel, which the base model type does not
            // expose.
            RuleFor(productionOrderRowModel => productionOrderRowModel as ProductionOrderRowModel).Custom((productionOrderRowModel, context) =>
            {
                // Quality control for Corrugator machines
                if (!productionOrderRowModel.Entity.ProductId.IsNullOrZero())
                {
                    // The context is disposed at the end of this rule, so every query below runs
                    // on this one connection.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The three machine group ids come from app settings, and together they
                        // define which machines count as corrugators in this rule.
                        int corrugatorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                        int singleCorrugatorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
                        int bagsCorrugatorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
                        var machineTypes = new List<int>() { corrugatorId, singleCorrugatorId, bagsCorrugatorId };
                        // Takes the first non-deleted BOM for the product, loading its detail and
                        // its components' routings and machines in the same query.
                        Bom bom = dbContext.Boms
                            .Include(nameof(Bom.BomDetail))
                            .Include(nameof(Bom.BomComponents))
                            .Include($"{nameof(Bom.BomComponents)}.{nameof(BomComponent.BomRouting)}")
                            .Include($"{nameof(Bom.BomComponents)}.{nameof(BomComponent.BomRouting)}.{nameof(BomRouting.Machine)}")
                            .Where(x => x.ProductId == productionOrderRowModel.Entity.ProductId && !x.IsDeleted)
                            .FirstOrDefault();
                        // A product without a BOM skips all corrugator checks without a failure.
                        if (bom != null)
                        {

                            #region Machine min width and length
                            // The minimum sheet size warnings run only under this customisation.
                            if (CustomizedCode.IsVeltatec())
                            {
                                // Routings are read from the in-memory entity, so rows that are
                                // unsaved or edited are checked as they stand.
                                foreach (var productionOrderRowRouting in productionOrderRowModel.Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted))
                                {
                                    // Runs one query per routing; machines outside the corrugator
                                    // groups return null and are skipped.
                                    Machine machine = dbContext.Machines.Where(x => x.Id == productionOrderRowRouting.MachineId && machineTypes.Contains(x.MachineGroupId)).AsNoTracking().FirstOrDefault();
                                    if (machine != null)
                                    {
                                        // Only the first non-deleted measure record of the machine
                                        // is used.
                                        MachineMeasure machineMeasure = dbContext.MachineMeasures.Where(x => x.MachineId == productionOrderRowRouting.MachineId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                                        if (machineMeasure != null)
                                        {
                                            // A null or zero threshold switches that check off;
                                            // with WarningMinSheetWidth 800 and a BOM sheet width
                                            // of 750, the failure reads "machine description:
                                            // message (800)".
                                            if (!machineMeasure.WarningMinSheetWidth.IsNullOrZero() && bom.BomDetail.SheetWidth < machineMeasure.WarningMinSheetWidth)
                                                context.AddFailure($"{machine.Description}: {Resources.Validator_ValidationRules_Custom_Boms_MinSheetWidth} ({machineMeasure.WarningMinSheetWidth})");
                                            if (!machineMeasure.WarningMinSheetLength.IsNullOrZero() && bom.BomDetail.SheetLength < machineMeasure.WarningMinSheetLength)
                                                context.AddFailure($"{machine.Description}: {Resources.Validator_ValidationRules_Custom_Boms_MinSheetLength} ({machineMeasure.WarningMinSheetLength})");
                                        }
                                    }
                                }
                            }
                            #endregion

                            // Corrugator ids come from the database and exclude deleted machines,
                            // unlike the per-routing lookup above.
                            List<int> corrugatorIds = dbContext.Machines.Where(x => machineTypes.Contains(x.MachineGroupId) && !x.IsDeleted).Select(x => x.Id).ToList();
                            // The routings hold machine ids, which are compared with the
                            // corrugator ids.
                            List<int> routingIds = productionOrderRowModel.Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).Select(x => x.MachineId).ToList();
                            // The flute limits apply only when at least one active routing runs on
                            // a corrugator machine.
                            if (routingIds.Any(x => corrugatorIds.Contains(x)))
                            {
                                // BOM
                                var boms = BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, bom, productionOrderRowModel.Entity.Quantity);
                                // BomModel.M2Sheet is multiplied by the quantity factor returned
                                // for the BOM; with 0.5 and 1000 the result is 500 m², and a null
                                // M2Sheet makes the result null.
                                decimal? m2Sheet = productionOrderRowModel.BomModel.M2Sheet * boms;
                                // Sheet length divided by 1000 is multiplied by the same factor; a
                                // length of 2000 with a factor of 1000 gives 2000 linear meters.
                                decimal? linearMeters = (decimal)(productionOrderRowModel.BomModel.SheetLength / 1000) * boms;
                                // Qty M2
                                if (!productionOrderRowModel.BomModel.BomDetail.ProductionQualityId.IsNullOrZero())
                                {
                                    // The limits come from the flute of the BOM's production
                                    // quality, so a missing quality or flute skips them without a
                                    // failure.
                                    Quality productionQuality = dbContext.Qualities.Where(x => x.Id == productionOrderRowModel.BomModel.BomDetail.ProductionQualityId && !x.IsDeleted).FirstOrDefault();
                                    if (productionQuality != null)
                                    {
                                        FluteDefinition flute = dbContext.FluteDefinitions.Where(x => !x.IsDeleted && x.Id == productionQuality.FluteId).FirstOrDefault();
                                        if (flute != null)
                                        {
                                            // Each of the four limits is optional, and a null
                                            // limit disables its own check.
                                            var minimumProductionM2Quantity = flute.MinimumProductionM2Quantity;
                                            var maximumProductionM2Quantity = flute.MaximumProductionM2Quantity;
                                            var minimumProductionLinearMeters = flute.MinimumProductionLinearMeters;
                                            var maximumProductionLinearMeters = flute.MaximumProductionLinearMeters;
                                            // If m2Sheet is null, the lifted comparison is false,
                                            // so no failure is added.
                                            if (minimumProductionM2Quantity != null && m2Sheet < minimumProductionM2Quantity)
                                            {
                                                // The message shows the computed value against the
                                                // limit, both to four decimals.
                                                context.AddFailure($"{Resources.Entities_ProductionOrderRowRoutingStatus_Properties_ToProduceQuantity_Label}: {m2Sheet:N4} / {minimumProductionM2Quantity:N4} m²");
                                            }
                                            if (maximumProductionM2Quantity != null && m2Sheet > maximumProductionM2Quantity)
                                            {
                                                context.AddFailure($"{Resources.Entities_ProductionOrderRowRoutingStatus_Properties_ToProduceQuantity_Label}: {m2Sheet:N4} / {maximumProductionM2Quantity:N4} m²");
                                            }
                                            if (minimumProductionLinearMeters != null && linearMeters < minimumProductionLinearMeters)
                                            {
                                                // The linear meter limits work like the m² ones, but
                                                // their failures use their own labels.
                                                context.AddFailure($"{Resources.Entities_ProductionOrderRow_Properties_MinLinearMetersNotExceeded_Label}: {linearMeters:N4} / {minimumProductionLinearMeters:N4}");
                                            }
                                            if (maximumProductionLinearMeters != null && linearMeters > maximumProductionLinearMeters)
                                            {
                                                context.AddFailure($"{Resources.Entities_ProductionOrderRow_Properties_MaxLinearMetersExceeded_Label}: {linearMeters:N4} / {maximumProductionLinearMeters:N4}");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            });

            // This second rule runs for every model type; the context is opened before the product
            // check, so it is created even when there is no product.
            RuleFor(productionOrderRow => productionOrderRow).Custom((productionOrderRow, context) =>
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!productionOrderRow.Entity.ProductId.IsNullOrZero())
                    {
                        // The product is looked up by id without a deleted filter.
                        Product product = dbContext.Products.Where(x => x.Id == productionOrderRow.Entity.ProductId).FirstOrDefault();
                        // A null or zero product minimum means there is no minimum to check.
                        if (!product.MinimumProductionOrderQuantity.IsNullOrZero())
                        {
                            // With a product minimum of 500, a quantity of 400 adds a failure; 500
                            // passes.
                            if (productionOrderRow.Entity.Quantity < product.MinimumProductionOrderQuantity)
                            {
                                context.AddFailure(productionOrderRow.Entity.Quantity.ToString(), Resources.Entities_Order_Warnings_MinimumStock);
                            }
                        }

                        // When the static tray assembly flag is off, a product whose active BOM is
                        // marked for assembly needs at least one delivery that is not deleted.
                        if (!ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly)
                        {
                            Bom bom = dbContext.Boms.Where(x => x.ProductId == productionOrderRow.Entity.ProductId && !x.IsDeleted && x.IsToAssembly).FirstOrDefault();
                            if (bom != null)
                            {
                                if (!productionOrderRow.Entity.Deliveries.Any(x => !x.IsDeleted))
                                {
                                    context.AddFailure(Resources.Entities_TrayAssembly_Warnings_MissingDelivery);
                                }
                            }
                        }

                        // A non-positive quantity stops only the BOM limit checks below; the
                        // product minimum and delivery checks above have already run.
                        if (productionOrderRow.Entity.Quantity <= decimal.Zero)
                        {
                            return;
                        }

                        // BomMinimumQuantities is static on ProductionOrderRowModel; when it is
                        // empty, no BOM limits are checked.
                        if (ProductionOrderRowModel.BomMinimumQuantities.Any())
                        {
                            ProductionOrderRowModel productionOrderRowModel = productionOrderRow as ProductionOrderRowModel;
                            // Both the cast and the calculation parameters must be non-null,
                            // because M2Box comes from the parameters.
                            var bomMinimumQuantityCalculationParams = productionOrderRowModel?.GetBomMinimumQuantityCalculationParams(dbContext);
                            if (productionOrderRowModel != null && bomMinimumQuantityCalculationParams != null)
                            {
                                var productionOrderRowQuantity = productionOrderRow.Entity.Quantity;
                                // Pieces are converted to m² through M2Box; 1000 pieces at 0.25
                                // give 250 m².
                                var productionOrderRowM2Quantity = productionOrderRow.Entity.Quantity * bomMinimumQuantityCalculationParams.M2Box;
                                // Minimo
                                (decimal ordersMinimumQuantityPZ, decimal ordersMinimumQuantityM2) minimumQuantityParamOrderQuantityLimit = ProductionOrderRowHelper.GetBomOrderQuantityLimit(dbContext, ProductionOrderRowModel.BomMinimumQuantities, bomMinimumQuantityCalculationParams, productionOrderRowQuantity, productionOrderRowM2Quantity, BomMinimumQuantityTypes.Minimum);
                                // A (0, 0) result means no minimum applies, and each component
                                // that is zero separately switches off its own check.
                                if (minimumQuantityParamOrderQuantityLimit != (decimal.Zero, decimal.Zero))
                                {
                                    // With a piece minimum of 2000 and an M2Box of 0.25, an order
                                    // of 1500 fails, and the message reports 2000 pieces and 500
                                    // m².
                                    if (productionOrderRowQuantity < minimumQuantityParamOrderQuantityLimit.ordersMinimumQuantityPZ && minimumQuantityParamOrderQuantityLimit.ordersMinimumQuantityPZ != decimal.Zero)
                                    {
                                        decimal minimumQuantityM2 = minimumQuantityParamOrderQuantityLimit.ordersMinimumQuantityPZ * bomMinimumQuantityCalculationParams.M2Box;
                                        context.AddFailure(productionOrderRow.Entity.Quantity.ToString(), Resources.Entities_Order_Warnings_MinimumStock + " " + $"({minimumQuantityParamOrderQuantityLimit.ordersMinimumQuantityPZ:N0} {Resources.ShippedReport_Properties_PZ_Label}, {minimumQuantityM2:N2} m²)");
                                    }
                                    // The M2Box guard keeps the division below from dividing by
                                    // zero.
                                    if (productionOrderRowM2Quantity < minimumQuantityParamOrderQuantityLimit.ordersMinimumQuantityM2 && minimumQuantityParamOrderQuantityLimit.ordersMinimumQuantityM2 != decimal.Zero && bomMinimumQuantityCalculationParams.M2Box != decimal.Zero)
                                    {
                                        // The m² minimum is shown again as pieces, using
                                        // Math.Round's default midpoint-to-even rounding; 100 m²
                                        // over 0.3 gives 333 pieces.
                                        decimal minimumQuantityPZ = Math.Round(minimumQuantityParamOrderQuantityLimit.ordersMinimumQuantityM2 / bomMinimumQuantityCalculationParams.M2Box, 0);
                                        context.AddFailure(productionOrderRow.Entity.Quantity.ToString(), Resources.Entities_Order_Warnings_MinimumStock + $" ({minimumQuantityParamOrderQuantityLimit.ordersMinimumQuantityM2:N2} m², {minimumQuantityPZ:N0} {Resources.ShippedReport_Properties_PZ_Label})");
                                    }
                                }

                                // Maximo
                                (decimal ordersMinimumQuantityPZ, decimal ordersMinimumQuantityM2) maximumQuantityParamOrderQuantityLimit = ProductionOrderRowHelper.GetBomOrderQuantityLimit(dbContext, ProductionOrderRowModel.BomMinimumQuantities, bomMinimumQuantityCalculationParams, productionOrderRowQuantity, productionOrderRowM2Quantity, BomMinimumQuantityTypes.Maximum);
                                // The tuple reuses the minimum field names, but here they hold the
                                // maximum limits returned for BomMinimumQuantityTypes.Maximum.
                                if (maximumQuantityParamOrderQuantityLimit != (decimal.Zero, decimal.Zero))
                                {
                                    // Exceeding the piece maximum adds a failure that reports the
                                    // maximum in pieces together with its m² equivalent.
                                    if (productionOrderRowQuantity > maximumQuantityParamOrderQuantityLimit.ordersMinimumQuantityPZ && maximumQuantityParamOrderQuantityLimit.ordersMinimumQuantityPZ != decimal.Zero)
                                    {
                                        // This value is the maximum in m², despite the variable's
                                        // name.
                                        decimal minimumQuantityM2 = maximumQuantityParamOrderQuantityLimit.ordersMinimumQuantityPZ * bomMinimumQuantityCalculationParams.M2Box;
                                        context.AddFailure(productionOrderRow.Entity.Quantity.ToString(), Resources.Entities_Order_Warnings_OverBomMinimumQuantity_Text + " " + $"({maximumQuantityParamOrderQuantityLimit.ordersMinimumQuantityPZ:N0} {Resources.ShippedReport_Properties_PZ_Label}, {minimumQuantityM2:N2} m²)");
                                    }
                                    // This mirrors the m² minimum check, with the comparison
                                    // reversed and the over-quantity message.
                                    if (productionOrderRowM2Quantity > maximumQuantityParamOrderQuantityLimit.ordersMinimumQuantityM2 && maximumQuantityParamOrderQuantityLimit.ordersMinimumQuantityM2 != decimal.Zero && bomMinimumQuantityCalculationParams.M2Box != decimal.Zero)
                                    {
                                        // The m² maximum is converted to pieces the same way as
                                        // the minimum, by dividing by M2Box and rounding.
                                        decimal minimumQuantityPZ = Math.Round(maximumQuantityParamOrderQuantityLimit.ordersMinimumQuantityM2 / bomMinimumQuantityCalculationParams.M2Box, 0);
                                        context.AddFailure(productionOrderRow.Entity.Quantity.ToString(), Resources.Entities_Order_Warnings_OverBomMinimumQuantity_Text + $" ({maximumQuantityParamOrderQuantityLimit.ordersMinimumQuantityM2:N2} m², {minimumQuantityPZ:N0} {Resources.ShippedReport_Properties_PZ_Label})");
                                    }
                                }
                            }
                        }
                    }
                }
            });

            // The flag is read once, at construction, to decide whether the holiday rule exists
            // for this instance.
            if (CustomizedCode.IsDORDANIA())
            {
                // This rule receives the entity itself, not the model.
                RuleFor(productionOrderRowModel => productionOrderRowModel.Entity).Custom((productionOrderRow, context) =>
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // For a saved row, the stored production date is read, and the check is
                        // skipped when the date is unchanged, so only new rows or moved dates are
                        // checked.
                        if (!productionOrderRow.IsNew)
                        {
                            var productionOrderRowOldDate = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRow.Id).Select(x => x.ProductionDate).FirstOrDefault();
                            if (productionOrderRowOldDate == productionOrderRow.ProductionDate)
                                return;
                        }

                        // TruncateTime compares only the date part inside the query, so a time of
                        // day does not hide a match.
                        LeadTimeCalendarDate leadTimeCalendarDate = dbContext.LeadTimeCalendarDates.Where(x => DbFunctions.TruncateTime(x.Date) == DbFunctions.TruncateTime(productionOrderRow.ProductionDate) && !x.IsDeleted).FirstOrDefault();
                        // A date with no calendar entry, or an entry that is not a holiday, adds
                        // no failure.
                        if (leadTimeCalendarDate != null)
                        {
                            if (leadTimeCalendarDate.IsHoliday)
                            {
                                context.AddFailure("¡Producción en un día festivo!");
                            }
                        }
                    }
                });
            }

            // The contract checks run only when the row refers to a contract row.
            RuleFor(productionOrderRowModel => productionOrderRowModel).Custom((productionOrderRowModel, context) =>
            {
                if (!productionOrderRowModel.Entity.ContractRowId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The contract row's production order rows are included so that their
                        // quantities can be summed below.
                        ContractRow contractRow = dbContext.ContractRows.Where(x => x.Id == productionOrderRowModel.Entity.ContractRowId).Include(nameof(ContractRow.ProductionOrderRows)).First();
                        // Each contract check is enabled only by an explicit true; null and false
                        // both skip it.
                        if (contractRow.isExpirationDateCheckEnabled != null)
                        {
                            if (contractRow.isExpirationDateCheckEnabled.Value)
                            {
                                // A production date equal to the expiration date passes; only a
                                // later date fails.
                                if (productionOrderRowModel.Entity.ProductionDate > contractRow.ExpirationDate)
                                {
                                    context.AddFailure(Resources.Validator_ValidationRules_Custom_Orders_Add_CheckContractDate);
                                }
                            }
                        }
                        if (contractRow.isQuantityCheckEnabled != null)
                        {
                            if (contractRow.isQuantityCheckEnabled.Value)
                            {
                                // The current row is excluded by Id so that its stored quantity is
                                // not counted twice; its in-memory quantity is added next.
                                decimal productionOrderRowsQuantity = contractRow.ProductionOrderRows.Where(x => !x.IsDeleted && x.Id != productionOrderRowModel.Entity.Id).Sum(x => x.Quantity);
                                decimal productionOrderRow = productionOrderRowModel.Entity.Quantity;
                                decimal totalQuantity = productionOrderRow + productionOrderRowsQuantity;
                                // With a contract quantity of 10000 and other rows totalling 7000,
                                // a row of 4000 fails (11000) and a row of 3000 passes (exactly
                                // 10000).
                                if (totalQuantity > contractRow.Quantity)
                                {
                                    context.AddFailure(Resources.Validator_ValidationRules_Custom_Orders_Add_CheckContractQuantity);
                                }
                            }
                        }
                    }
                }
            });
            #endregion
        }
        #endregion
    }
}
