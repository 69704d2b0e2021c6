/*
 * Validates an outbound order row with FluentValidation rules that the constructor builds once.
 * Plain property rules reject nulls, zeros, minimum dates and overlong text. Custom rules then
 * check the whole row: a minimum produced area for the quality's flute, a sheet size threshold
 * from settings, that scores add up to the sheet width, and that production comes no later than
 * delivery. Several custom rules open their own database context on every validation call. One
 * rule, on corrugator machine measures, is added only when the customization check passes at
 * construction, so that choice holds for the validator's lifetime.
 */
using MachineHelper = ERP.Core.Helpers.MachineHelper;
using DynaConnect.WebOrd.Requests.Orders;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Linq;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    /// <summary>
    /// Regole di Validazione di un DynaOrdOrderRow
    /// </summary>
    public class DynaOrdOrderRowValidator : AbstractValidator<DynaOrdOrderRow>
    {
        #region Methods

        /// <summary>
        /// Definiese le regole di validazione per un oggetto di tipo DynaOrdOrderRow
        /// </summary>
        public DynaOrdOrderRowValidator() : base()
        {
            #region Valori NotNull

            // Both a missing quantity and a zero quantity fail, each with its own message under
            // the localized quantity label.
            RuleFor(row => row.Quantity)
                .NotNull()
                .NotEqual(decimal.Zero)
                .WithName(Core.Properties.Resources.Entities_Order_Properties_Qt_Label);

            RuleFor(row => row.DeliveryModeId)
                .NotNull()
                .NotEqual(0)
                .WithName(Core.Properties.Resources.Entities_SalesOrder_Properties_DeliveryMode_Label);

            RuleFor(row => row.ProductionDate)
                .NotNull()
                .NotEqual(DateTime.MinValue)
                .WithName(Core.Properties.Resources.ComboBoxes_ContractReferences_Items_Production);

            RuleFor(row => row.CustomerReference)
                .MaximumLength(50)
                .WithName(Core.Properties.Resources.Entities_Order_Properties_CustomerReference_Label);

            // The bound is strict, so a row number equal to int.MaxValue fails.
            RuleFor(row => row.CustomerReferenceRow)
                .LessThan(int.MaxValue)
                .WithName(Core.Properties.Resources.Entities_Default_Properties_RowNumber_Label);

            // There is no NotNull here, so a missing reference date passes and only
            // DateTime.MinValue is rejected.
            RuleFor(row => row.CustomerReferenceDate)
                .NotEqual(DateTime.MinValue)
                .WithName(Core.Properties.Resources.Entities_Default_Properties_Date_Label);

            RuleFor(row => row.CertificationId)
                .NotEqual(0)
                .WithName(Core.Properties.Resources.Entities_Product_Properties_Certification_Label);

            RuleFor(row => row.DeclarationId)
                .NotEqual(0)
                .WithName(Core.Properties.Resources.Entities_Product_Properties_Declaration_Label);

            // Beyond null and 0, -1 is also refused, so each of these three id values fails.
            RuleFor(row => row.ProductionQualityId)
                .NotNull()
                .NotEqual(0)
                .NotEqual(-1)
                .WithName(Core.Properties.Resources.Entities_BomDetail_Properties_ProductionQuality_Label);

            // A null width fails only the NotNull check, because null is not equal to 0; a zero
            // width fails only the first check.
            RuleFor(row => row.SheetWidth)
                .NotEqual(0)
                .NotNull()
                .WithName(Core.Properties.Resources.Entities_BomDetail_Properties_SheetWidth_Label);

            RuleFor(row => row.SheetLength)
                .NotEqual(0)
                .NotNull()
                .WithName(Core.Properties.Resources.Entities_BomDetail_Properties_SheetLength_Label);

            RuleFor(row => row.DeliveryDate)
                .NotNull()
                .NotEqual(DateTime.MinValue)
                .WithName(Core.Properties.Resources.Entities_TabItem_Properties_Shipping_Label);

            #endregion

            #region Valori Custom

            // Compares the produced area against the minimum set on the flute of the row's
            // production quality. If the quality or its flute is missing or deleted, this rule
            // adds no failure; the separate quality rule further down reports a missing quality.
            RuleFor(row => row)
                .Custom((row, context) =>
                {
                    if (!row.ProductionQualityId.IsNullOrZero())
                    {
                        // A new context is created and disposed on each validation, so the lookups
                        // always read current data.
                        using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var productionQuality = db.Qualities.Where(x => x.Id == row.ProductionQualityId && !x.IsDeleted).FirstOrDefault();

                            if (productionQuality != null)
                            {
                                var flute = db.FluteDefinitions.Where(x => !x.IsDeleted && x.Id == productionQuality.FluteId).FirstOrDefault();

                                if (flute != null)
                                {
                                    // Example: M2Sheet 0.5 times Quantity 100 gives 50; with a
                                    // flute minimum of 80 the message reads "…: 50.0000 / 80.0000
                                    // m²".
                                    var m2 = row.M2Sheet * row.Quantity;
                                    // A flute with no minimum falls back to 0, so any non-negative
                                    // area passes.
                                    var m2min = flute.MinimumProductionM2Quantity ?? 0.00m;

                                    if (m2 < m2min)
                                    {
                                        context.AddFailure($"{Core.Properties.Resources.Entities_ProductionOrderRowRoutingStatus_Properties_ToProduceQuantity_Label}: {m2:N4} / {m2min:N4} m²");
                                    }
                                }
                            }
                        }
                    }
                });

            RuleFor(row => row)
                .Custom((row, context) =>
                {
                    // The threshold is read from settings on every validation, so a change in
                    // settings takes effect without rebuilding the validator.
                    var advancedOrders_SheetsOrderRowsMaxMeasure = AppSettings.GetValue<int>("Advanced.Orders.SheetsOrderRowsMaxMeasure");

                    // Only rows where both sides reach the threshold fail. With a threshold of
                    // 2000, a 2500 x 2100 sheet fails, while a 2500 x 1500 sheet passes.
                    if (row.SheetLength >= advancedOrders_SheetsOrderRowsMaxMeasure && row.SheetWidth >= advancedOrders_SheetsOrderRowsMaxMeasure)
                    {
                        // The localized template is filled with the threshold value, so the
                        // message shows the limit that was exceeded.
                        context.AddFailure(string.Format(App.Resources.GetByKey(Core.Properties.Resources.Validator_ValidationRules_Custom_DynaSheets_MeasureWarning ?? ""), advancedOrders_SheetsOrderRowsMaxMeasure));
                    }
                });

            RuleFor(row => row)
                .Custom((row, context) =>
                {
                    // Rows without scores skip this check entirely.
                    if (row.Scores.Any())
                    {
                        // The score values must sum exactly to the sheet width. For example,
                        // scores of 300, 400 and 300 total 1000 and pass only when SheetWidth is
                        // 1000.
                        var totalVerticalScores = row.Scores.Select(x => x.Value).DefaultIfEmpty(0).Sum();

                        if (totalVerticalScores != row.SheetWidth)
                        {
                            context.AddFailure(Core.Properties.Resources.Validator_ValidationRules_Custom_Boms_Add_VerticalScores);
                        }
                    }
                });

            RuleFor(row => row)
                .Custom((row, context) =>
                {
                    // A production date equal to the delivery date is allowed; the message shows
                    // the delivery date as dd/MM/yyyy.
                    if (row.ProductionDate > row.DeliveryDate)
                    {
                        context.AddFailure($"{string.Format(Core.Properties.Resources.Validator_ValidationRules_Custom_Orders_Add_ShippingDate, $"{row.DeliveryDate:dd/MM/yyyy}")}");
                    }
                });

            #endregion

            #region Valori Custom (CALRAFEN)

            // When an id is set, it must point to a non-deleted quality that is flagged as a
            // production quality. Null and zero ids are left to the NotNull and NotEqual rules
            // above.
            RuleFor(row => row)
                .Custom((row, context) =>
                {
                    if (!row.ProductionQualityId.IsNullOrZero())
                    {
                        using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var quality = db.Qualities.Where(x => x.Id == row.ProductionQualityId && x.IsProductionQuality && !x.IsDeleted).FirstOrDefault();

                            if (quality == null)
                            {
                                context.AddFailure(Core.Properties.Resources.Validator_ValidationRules_Custom_Orders_ProductionQuality);
                            }
                        }
                    }
                });

            // This is evaluated once, in the constructor, not on each validation.
            if (Core.Components.CustomizedCode.IsCalrafen())
            {
                RuleFor(row => row)
                    .Custom((row, context) =>
                    {
                        // When the setting is false, the rule returns early and adds nothing.
                        var isSheetsDimensionsValidationBlocking = AppSettings.GetValue<bool>("Orders.IsSheetsDimensionsValidationBlocking");

                        if (!isSheetsDimensionsValidationBlocking)
                        {
                            return;
                        }

                        using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var corrugators = MachineHelper.GetCorrugatorTypes();

                            // Takes the first non-deleted machine whose group is one of the
                            // corrugator types; the query applies no ordering.
                            var machine = db.Machines.Where(x => corrugators.Contains(x.MachineGroupId)).Where(x => !x.IsDeleted).FirstOrDefault();

                            // With no corrugator machine, or no measure for it, the row passes
                            // this rule silently.
                            if (machine == null)
                            {
                                return;
                            }

                            var machineMeasure = db.MachineMeasures.Where(x => x.MachineId == machine.Id).Where(x => !x.IsDeleted).FirstOrDefault();

                            if (machineMeasure == null)
                            {
                                return;
                            }

                            // The helper builds the error text from the machine, its measures and
                            // the sheet size. The flag passed here is always true, since a false
                            // value returned above.
                            var message = Core.Models.DynaSheetsOrderRowModel.GetMachineMeasuresErrorValidator(
                                machine,
                                machineMeasure,
                                row.SheetWidth,
                                row.SheetLength,
                                isSheetsDimensionsValidationBlocking);

                            // Only a non-blank message becomes a failure.
                            if (!string.IsNullOrWhiteSpace(message))
                            {
                                context.AddFailure(message);
                            }
                        }
                    });
            }

            #endregion
        }

        #endregion
    }
}
