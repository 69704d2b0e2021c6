/*
 * Checks a sheets order row before it is saved, using FluentValidation rules built once in the
 * constructor and run against a model that wraps a ProductionOrderRow. The first rules check
 * single fields on the production row, on the sheets model reached by an as-cast to
 * DynaSheetsOrderRowModel, and on its linked SalesOrderRow. The Custom rules after them check
 * things across fields: shipping and production dates, deliveries, machine load, stacking,
 * measures, minimum square metres, delivery agents and duplicate customer references. Several of
 * them read AppSettings, DRUtils or CustomizedCode flags, and some open their own
 * ErpDatabaseContainer, so rules share no state. Each failure becomes a message from the resource
 * files.
 */
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Validators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Validator for the sheets variant of a production order row; the generic model type lets it
    /// take any BaseModel over ProductionOrderRow, but most rules cast to DynaSheetsOrderRowModel
    /// and expect that type.
    /// </summary>
    public class SheetsOrderRowValidator : AbstractValidator<BaseModel<ProductionOrderRow, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Every rule is registered here in source order, and FluentValidation runs them in that
        /// order, so failure messages come out in this sequence.
        /// </summary>
        public SheetsOrderRowValidator()
        {
            // A quantity of 0 is rejected, while negative quantities pass this rule.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.Quantity)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_Order_Properties_Qt_Label);

            // DateTime.MinValue counts as an unset production date and is rejected like null.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.ProductionDate)
               .NotNull()
               .NotEqual(DateTime.MinValue)
               .WithName(Resources.ComboBoxes_ContractReferences_Items_Production);

            // MaximumLength lets null pass, so a missing customer reference is accepted and only
            // strings longer than 50 characters fail.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CustomerReference)
                .MaximumLength(50)
                .WithName(Resources.Entities_Order_Properties_CustomerReference_Label);

            // Only the exact value int.MaxValue fails this check; every smaller row number passes.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CustomerReferenceRow)
                .LessThan(int.MaxValue)
                .WithName(Resources.Entities_Default_Properties_RowNumber_Label);

            // Unlike the production date, this date has no NotNull rule, so it may be missing but
            // not set to DateTime.MinValue.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CustomerReferenceDate)
                .NotEqual(DateTime.MinValue)
                .WithName(Resources.Entities_Default_Properties_Date_Label);

            // An id of 0 is rejected; there is no NotNull rule here, so an empty certification
            // passes.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.CertificationId)
                .NotEqual(0)
                .WithName(Resources.Entities_Product_Properties_Certification_Label);

            // Same rule as the certification id: 0 fails, an empty value passes.
            RuleFor(productionOrderRowModel => productionOrderRowModel.Entity.DeclarationId)
                .NotEqual(0)
                .WithName(Resources.Entities_Product_Properties_Declaration_Label);

            // From here on the property is read through an as-cast, so these rules expect the
            // validated model to be a DynaSheetsOrderRowModel.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).MachineId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Problem.Properties.Machine.Label"));

            // Both 0 and -1 are rejected for the request quality, on top of null.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).RequestQualityId)
                .NotNull()
                .NotEqual(0)
                .NotEqual(-1)
                .WithName(Resources.Entities_BomDetail_Properties_RequestQuality_Label);

            // The production quality keeps the same three rules as the request quality: null, 0
            // and -1 fail.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).ProductionQualityId)
               .NotNull()
               .NotEqual(0)
               .NotEqual(-1)
               .WithName(Resources.Entities_BomDetail_Properties_ProductionQuality_Label);

            // Both validators in the chain run, so a failing width reports through NotEqual first.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SheetWidth)
               .NotEqual(0)
               .NotNull()
               .WithName(Resources.Entities_BomDetail_Properties_SheetWidth_Label);

            // Sheet length follows the same rule as width; later custom rules compare both against
            // machine limits.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SheetLength)
                .NotEqual(0)
                .NotNull()
                .WithName(Resources.Entities_BomDetail_Properties_SheetLength_Label);

            // The shipping date on the linked sales row is needed by the date comparison rule
            // further down.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.ShippingDate)
                .NotNull()
                .NotEqual(DateTime.MinValue)
                .WithName(Resources.Entities_TabItem_Properties_Shipping_Label);

            // Price needs only to be present; a zero price is handled by the settings-driven
            // warning below.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.Price)
                .NotNull()
                .WithName(Resources.Entities_SalesOrderRow_Properties_Price_Label);

            // These sales-row rules repeat the production-row checks on reference, row number and
            // date, so the same limits hold on both entities.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.CustomerReference)
                .MaximumLength(50)
                .WithName(Resources.Entities_Order_Properties_CustomerReference_Label);

            // As on the production row, only int.MaxValue itself is rejected.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.CustomerReferenceRow)
                .LessThan(int.MaxValue)
                .WithName(Resources.Entities_Default_Properties_RowNumber_Label);

            // The sales-row reference date may be missing, but DateTime.MinValue is rejected.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.CustomerReferenceDate)
                .NotEqual(DateTime.MinValue)
                .WithName(Resources.Entities_Default_Properties_Date_Label);

            // Certification and declaration ids on the sales row reject 0 but allow an empty
            // value.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.CertificationId)
                .NotEqual(0)
                .WithName(Resources.Entities_Product_Properties_Certification_Label);

            // Same rule as the sales-row certification id.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.DeclarationId)
                .NotEqual(0)
                .WithName(Resources.Entities_Product_Properties_Declaration_Label);

            // A sales agent of 0 fails; an empty sales agent passes because there is no NotNull
            // rule.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.SalesAgentId)
                .NotEqual(0)
                .WithName(Resources.Entities_Customer_Properties_SalesAgent_Label);

            // Payment method, deadline, currency, carriage, transport and measure unit ids below
            // each reject both null and 0.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.PaymentMethodId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_Customer_Properties_PaymentMethod_Label);

            // The deadline must be set to a non-zero id.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.DeadlineId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_Default_Properties_Deadline_Label);

            // The four discounts need only be present; any value, including 0, passes.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.Discount1)
                .NotNull()
                .WithName(Resources.Entities_Default_Properties_Discount1_Label);

            // Second order-level discount, same presence rule.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.Discount2)
                .NotNull()
                .WithName(Resources.Entities_Default_Properties_Discount2_Label);

            // Row discount 1 reuses the Discount1 label, so its message reads the same as the
            // order-level one.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.RowDiscount1)
                .NotNull()
                .WithName(Resources.Entities_Default_Properties_Discount1_Label);

            // Row discount 2 likewise reuses the Discount2 label.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.RowDiscount2)
                .NotNull()
                .WithName(Resources.Entities_Default_Properties_Discount2_Label);

            // A currency id of 0 is rejected alongside null.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.CurrencyId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_Default_Properties_Currency_Label);

            // The exchange rate needs only to be present.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.ExchangeRateValue)
                .NotNull()
                .WithName(Resources.Entities_Default_Properties_ExchangeRate_Label);

            // The VAT id rejects 0 but, with no NotNull rule, may be empty.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.VatId)
                .NotEqual(0)
                .WithName(Resources.Entities_Default_Properties_VatPercentage_Label);

            // Carriage type must be a non-zero id.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.CarriageTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_Customer_Properties_CarriageType_Label);

            // Transport type must be a non-zero id.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.TransportTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_Customer_Properties_TransportType_Label);

            // The measure unit is labelled with the short invoice measure unit text.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.MeasureUnitId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_ProductTransaction_Properties_ShortInvoiceMeasureUnit_Label);

            // Label types are limited to one character; null passes because MaximumLength ignores
            // null.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).StandardLabelType)
              .MaximumLength(1)
              .WithName(Resources.Entities_BomDetail_Properties_LabelType_Label);

            // Same one-character limit for the custom label type.
            RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).CustomLabelType)
              .MaximumLength(1)
              .WithName(Resources.Entities_BomDetail_Properties_CustomLabelType_Label);

            // The condition reads the static DynaSheetsOrderRowModel.ShouldUseSalesRollSize and
            // ignores the model, so for one validation run the two rules inside apply to every row
            // or to none.
            this.When(sheetsOrderRowModel => DynaSheetsOrderRowModel.ShouldUseSalesRollSize, () =>
            {
                // When sales roll sizes are in use, the roll size must be set and non-zero.
                RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel).SalesRollSize)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_BomDetail_Properties_SalesRollSize_Label);

                // The whole model is passed to Custom so the lambda can compare two of its
                // properties.
                RuleFor(sheetsOrderRowModel => (sheetsOrderRowModel as DynaSheetsOrderRowModel))
                    .Custom((sheetsOrderRowModel, context) =>
                    {
                        // A failure is added when the roll size is smaller than the sheet width;
                        // for example, roll 1000 with width 1200 fails, while roll 1200 with width
                        // 1200 passes.
                        if (sheetsOrderRowModel.SalesRollSize < sheetsOrderRowModel.SheetWidth)
                        {
                            context.AddFailure(Resources.Validator_ValidationRules_SheetsOrderRow_SalesRollSizeMustBeLessOrEqualToSheetWidth_Text);
                        }
                    });
            });

            // Checks the production end date, or the planned production date, against the shipping
            // date, but only for rows linked to a sales row.
            RuleFor(productionOrderRowModel => productionOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                {
                    if (sheetsOrderRowModel.SalesOrderRow != null)
                    {
                        // Routing statuses that are not deleted and flagged as last machine are
                        // split by whether they have a father status: one with a father is taken
                        // as the production step, one without as the planning step, and
                        // FirstOrDefault picks the first of each.
                        var lastProductionStep = sheetsOrderRowModel.Entity.ProductionOrderRowRoutingStatus.FirstOrDefault(x => !x.IsDeleted && x.IsLastMachine && x.FatherProductionOrderRowRoutingStatusId.HasValue);
                        var lastProductionPlanningStep = sheetsOrderRowModel.Entity.ProductionOrderRowRoutingStatus.FirstOrDefault(x => !x.IsDeleted && x.IsLastMachine && !x.FatherProductionOrderRowRoutingStatusId.HasValue);

                        // When there is a last production step, its end time decides; the row's
                        // own ProductionDate is used only when there is none.
                        if (lastProductionStep != null)
                        {
                            // Only the date part of the end time is compared, so finishing late on
                            // the shipping day itself still passes.
                            if (lastProductionStep.EndTime.Date > sheetsOrderRowModel.SalesOrderRow.ShippingDate)
                            {
                                // The message gets RowNumber + 1, so the first sales row
                                // (RowNumber 0) is reported as row 1.
                                context.AddFailure(string.Format(Resources.Validator_ValidationRules_Custom_Orders_ProductionDateOverShippingDate, sheetsOrderRowModel.SalesOrderRow.RowNumber + 1));
                            }

                            // The planning step is checked only when the setting is on and a
                            // production step also exists; a row with only a planning step falls
                            // to the ProductionDate branch.
                            if (AppSettings.GetValue<bool>("Advanced.Orders.ShouldConsiderLastPlanningStatus") && lastProductionPlanningStep != null)
                            {
                                // The planning step uses the same date-only comparison and message
                                // as the production step, so both can add a failure for one row.
                                if (lastProductionPlanningStep.EndTime.Date > sheetsOrderRowModel.SalesOrderRow.ShippingDate)
                                {
                                    context.AddFailure(string.Format(Resources.Validator_ValidationRules_Custom_Orders_ProductionDateOverShippingDate, sheetsOrderRowModel.SalesOrderRow.RowNumber + 1));
                                }
                            }
                        }
                        else
                        {
                            // Without a last production step, a ProductionDate after the shipping
                            // date fails, with a different message from the routing branch.
                            if (sheetsOrderRowModel.ProductionDate > sheetsOrderRowModel.SalesOrderRow.ShippingDate)
                            {
                                context.AddFailure(String.Format(Resources.Validator_ValidationRules_Custom_Orders_Add_ShippingDate, sheetsOrderRowModel.SalesOrderRow.RowNumber + 1));
                            }
                        }
                    }
                });

            // The zero-price warning reads its setting on every validation, so a change to the
            // setting takes effect without rebuilding the validator.
            RuleFor(productionOrderRowModel => (productionOrderRowModel as DynaSheetsOrderRowModel).SalesOrderRow.Price)
                .Custom((price, context) =>
                {
                    var shouldOrderWarnZeroPriceVariable = AppSettings.GetValue<bool>("ManufacturingInformations.ShouldOrderWarnZeroPrice");
                    // Only an exact zero triggers it; negative prices pass.
                    if (shouldOrderWarnZeroPriceVariable && price == Decimal.Zero)
                    {
                        context.AddFailure(Resources.Entities_ProductTransactionRow_Properties_ValuePerUnitWarning_Label);
                    }
                });

            // Flags a width mismatch only when the BOM has vertical scores.
            RuleFor(productionOrderRowModel => productionOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                {
                    // When the corrugator scores add up exactly to the sheet width there is
                    // nothing to check; otherwise it looks for vertical scores.
                    if (sheetsOrderRowModel.BomModel.CorrugatorScoresTotal != sheetsOrderRowModel.SheetWidth)
                    {
                        // A score type counts as vertical when its OrientationId equals
                        // BomScoreTypeModel.DefaultVerticalScoreTypeId and it is not deleted.
                        var hasVerticalScores = sheetsOrderRowModel.BomModel.Entity.BomScoreTypes.Where(x => BomScoreTypeModel.DefaultVerticalScoreTypeId == x.OrientationId && !x.IsDeleted).Any();
                        if (hasVerticalScores)
                        {
                            context.AddFailure(Resources.Validator_ValidationRules_Custom_Boms_Add_VerticalScores);
                        }
                    }
                });

            // Validates each non-deleted delivery of the sales row through its own DeliveryModel
            // and copies its errors into this result.
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Deliveries are wrapped lazily, so each DeliveryModel is created as the
                        // loop reaches it.
                        var deliveryValidationResults = sheetsOrderRowModel.SalesOrderRow.Deliveries
                            .Where(x => !x.IsDeleted)
                            .Select(x => new DeliveryModel(x));

                        foreach (var correctedDate in deliveryValidationResults)
                        {
                            // Validate fills HasErrors and Errors on the delivery model, so it has
                            // to run before they are read.
                            correctedDate.Validate();
                            if (correctedDate.HasErrors)
                            {
                                // A header failure carries the one-based sequence padded to two
                                // digits: Sequence 0 becomes "01:", and each error of that
                                // delivery follows as its own failure.
                                context.AddFailure((correctedDate.Entity.Sequence + 1).ToString("00") + ":");

                                foreach (var correctedDateItem in correctedDate.Errors)
                                {
                                    // A null error message becomes an empty failure, so the
                                    // delivery's error count is kept.
                                    context.AddFailure(correctedDateItem.ErrorMessage ?? "");
                                }
                            }
                        }
                    }
                });

            // Machine-load check: warns when the production date is before the machine's free
            // date, with several early exits that skip the check.
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                {
                    // Both DRUtils flags must be on for any check to happen.
                    if (DRUtils.IsMachineLoadEnabled && DRUtils.ShouldMachineLoadValidateOrderSave)
                    {
                        // Rows not marked ShouldSync are skipped unless the setting asks to check
                        // them as well.
                        if (!DRUtils.ShouldMachineLoadValidateOrderSaveWhenShouldSyncIsFalse && !sheetsOrderRowModel.Entity.ShouldSync)
                            return;

                        // Gathers the machine's free dates; the warning compares against the
                        // latest of them.
                        var lastWarnedProductionDateMachine = new List<DateTime>();
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // With no session the user id is 0, which turns off the permission
                            // test below.
                            var selectedUserId = SessionHandler.CurrentSession?.UserId ?? 0;
                            // FirstOrDefault gives 0 when no secure field with this name exists,
                            // which also turns off the permission test.
                            var secureFieldId = dbContext.SecureFields.Where(x => !x.IsDeleted && x.Name == "ShouldWarnOrBlockMachineLoad").Select(x => x.Id).FirstOrDefault();
                            var corrugatorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                            var singleCorrugatorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
                            var bagsCorrugatorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
                            var drCorrShouldUseFirstDate = AppSettings.GetValue<bool>("Advanced.Serialization.DrCorr.Interfaces.DrOutput.MachineLoad.ShouldUseFirstDate");
                            // Groups read from settings; a machine in one of them is exempt only
                            // under the customer flag checked further down.
                            var ignoreCorrugatorSecondDateForMachineGroups = new List<int> { corrugatorId, singleCorrugatorId, bagsCorrugatorId };

                            // The permission test runs only when both the user and the secure
                            // field ids are known and non-zero.
                            if (!((int?)selectedUserId).IsNullOrZero() && !((int?)secureFieldId).IsNullOrZero())
                            {
                                // A user who has this field both visible and read-only is exempt
                                // from the warning.
                                var isSecureFieldVisibleReadOnly = dbContext.UserSecureFields.Where(x =>
                                    !x.IsDeleted && x.UserId == selectedUserId && x.SecureFieldId == secureFieldId)
                                    .Any(x => x.IsReadOnly && x.IsVisible);
                                if (isSecureFieldVisibleReadOnly)
                                    return;
                            }

                            // For a saved row, an unchanged production date exits early, so the
                            // warning only appears when the date is new or has been edited.
                            if (!sheetsOrderRowModel.Entity.IsNew)
                            {
                                // Only the stored ProductionDate is loaded; a missing row gives
                                // the default value, which will differ from a real date.
                                var dbOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == sheetsOrderRowModel.Entity.Id).Select(x => x.ProductionDate).FirstOrDefault();
                                if (dbOrderRow == sheetsOrderRowModel.Entity.ProductionDate)
                                    return;
                            }


                            // AsNoTracking loads the machine read-only, since it is only read for
                            // its group and free dates.
                            var machine = dbContext.Machines.Where(x => x.Id == sheetsOrderRowModel.MachineId).AsNoTracking().FirstOrDefault();

                            if (machine != null)
                            {
                                // Under IsZALVIFEN, machines in the three corrugator groups are
                                // left out of the check.
                                if (CustomizedCode.IsZALVIFEN() && ignoreCorrugatorSecondDateForMachineGroups.Contains(machine.MachineGroupId))
                                    return;

                                // FirstFreeDate is always added when present.
                                if (machine.FirstFreeDate.HasValue)
                                    lastWarnedProductionDateMachine.Add(machine.FirstFreeDate.Value);
                                // SecondFreeDate is added only when the setting does not restrict
                                // the check to the first date.
                                if (!drCorrShouldUseFirstDate)
                                {
                                    if (machine.SecondFreeDate.HasValue)
                                        lastWarnedProductionDateMachine.Add(machine.SecondFreeDate.Value);
                                }
                            }

                            // A production date before the latest collected free date fails; for
                            // example, free dates on day 10 and day 14 give 14, so day 12 fails,
                            // but with the first-date setting on only day 10 is kept and day 12
                            // passes.
                            if (lastWarnedProductionDateMachine.Any() && sheetsOrderRowModel.Entity.ProductionDate < lastWarnedProductionDateMachine.Max())
                            {
                                // The message shows the latest free date as dd/MM/yyyy after the
                                // resource text.
                                context.AddFailure(String.Format("{0} ({1:dd/MM/yyyy})", Resources.ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.ProductionDate"), lastWarnedProductionDateMachine.Max()));
                            }
                        }
                    }
                });

            // Runs the sales-row delivery validator, then validates each delivery again under a
            // header naming this row and the delivery's sequence.
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The sales row is wrapped in a new SalesOrderRowModel so its
                        // SalesOrderRowDeliveryValidator can be run on it.
                        var validation = new SalesOrderRowModel(sheetsOrderRowModel.SalesOrderRow);
                        var result = validation.SalesOrderRowDeliveryValidator.Validate(validation);
                        // Each error from that validator is copied as its own failure, with null
                        // messages turned into empty ones.
                        if (result.Errors != null && result.Errors.Any())
                        {
                            foreach (var resultItem in result.Errors)
                            {
                                context.AddFailure(resultItem.ErrorMessage ?? "");
                            }
                        }

                        // Deliveries are validated here in the same way as in the earlier delivery
                        // rule, so a delivery's errors appear under both headers.
                        var deliveryValidationResults = sheetsOrderRowModel.SalesOrderRow.Deliveries
                            .Where(x => !x.IsDeleted)
                            .Select(x => new DeliveryModel(x));

                        foreach (var deliveryInfo in deliveryValidationResults)
                        {
                            deliveryInfo.Validate();
                            if (deliveryInfo.HasErrors)
                            {
                                // The header pads the row number but not the sequence: RowNumber 2
                                // with Sequence 1 gives "<label> 03.2:".
                                context.AddFailure(String.Format("{0} {1}.{2}:", Resources.ResourceManager.GetString("Entities.PurchaseOrders.Properties.Delivery.Label"),
                                                                                            (sheetsOrderRowModel.RowNumber + 1).ToString("00"),
                                                                                            deliveryInfo.Entity.Sequence + 1));

                                foreach (var deliveryInfoItem in deliveryInfo.Errors)
                                {
                                    context.AddFailure(deliveryInfoItem.ErrorMessage ?? "");
                                }
                            }
                        }
                    }
                });

            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                {
                    // A null maximum skips the check; with a maximum of 100, a stack of 120 sheets
                    // fails and a stack of 100 passes.
                    if (sheetsOrderRowModel.MaxSheetsPerStack != null && sheetsOrderRowModel.MaxSheetsPerStack < sheetsOrderRowModel.SheetsPerStack)
                    {
                        context.AddFailure(Resources.Validator_ValidationRules_Custom_SheetOrderRow_MaxSheetPerStack);
                    }
                });

            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                {
                    // The minimum-measure warnings apply only under IsVELTATEC, and only when both
                    // the measure and the machine are present.
                    if (CustomizedCode.IsVeltatec())
                    {
                        // MachineMeasure holds the optional minimum width and length for warnings.
                        var mm = sheetsOrderRowModel.MachineMeasure;
                        if (mm != null)
                        {
                            // The machine is needed only for its description, which starts each
                            // message.
                            var machine = sheetsOrderRowModel.Machine;
                            if (machine != null)
                            {
                                // A limit that is null or 0 counts as unset; with a limit of 500,
                                // a width of 450 adds "<machine>: <text> (500)".
                                if (!mm.WarningMinSheetWidth.IsNullOrZero() && sheetsOrderRowModel.SheetWidth < mm.WarningMinSheetWidth)
                                {
                                    context.AddFailure($"{machine.Description}: {Resources.Validator_ValidationRules_Custom_Boms_MinSheetWidth} ({mm.WarningMinSheetWidth})");
                                }
                                // Length is checked against its own limit in the same way, so one
                                // row can get both warnings.
                                if (!mm.WarningMinSheetLength.IsNullOrZero() && sheetsOrderRowModel.SheetLength < mm.WarningMinSheetLength)
                                {
                                    context.AddFailure($"{machine.Description}: {Resources.Validator_ValidationRules_Custom_Boms_MinSheetLength} ({mm.WarningMinSheetLength})");
                                }
                            }
                        }
                    }
                });

            // Warns when the ordered area is below the flute's minimum production quantity in
            // square metres.
            RuleFor(productionOrderRowModel => productionOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                    {
                        // No database work is done without a production quality id.
                        if (!((int?)sheetsOrderRowModel.ProductionQualityId).IsNullOrZero())
                        {
                            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                // A deleted or unknown quality ends the check silently, as does an
                                // unknown flute below.
                                var productionQuality = dbContext.Qualities.Where(x => x.Id == sheetsOrderRowModel.ProductionQualityId && !x.IsDeleted).FirstOrDefault();
                                if (productionQuality != null)
                                {
                                    // The flute comes from the production quality's FluteId.
                                    var fluteDefinition = dbContext.FluteDefinitions.Where(x => !x.IsDeleted && x.Id == productionQuality.FluteId).FirstOrDefault();
                                    if (fluteDefinition != null)
                                    {
                                        // Area is square metres per sheet times quantity; for
                                        // example, 0.5 m² per sheet times 300 sheets gives 150 m².
                                        var productionOrderRowQuantity = sheetsOrderRowModel.BomModel.M2Sheet * sheetsOrderRowModel.Entity.Quantity;
                                        // A missing minimum is read as 0.
                                        var minimumM2 = fluteDefinition.MinimumProductionM2Quantity.GetValueOrDefault();
                                        if (productionOrderRowQuantity < minimumM2)
                                        {
                                            // With a 200 m² minimum, 150 m² fails and shows
                                            // "150.0000 / 200.0000 m²", both with four decimals.
                                            context.AddFailure(String.Format("{0}: {1:N4} / {2:N4} m²", Resources.Entities_ProductionOrderRowRoutingStatus_Properties_ToProduceQuantity_Label, productionOrderRowQuantity, minimumM2));
                                        }
                                    }
                                }
                            }
                        }
                    });

            // Every non-deleted delivery must have the same two sales agents as the destination of
            // the first non-deleted delivery.
            RuleFor(productionOrderRowModel => productionOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                {
                    if (sheetsOrderRowModel.SalesOrderRow != null)
                    {
                        // Takes the destination id of the first non-deleted delivery; with no
                        // deliveries this is the default, so the check is skipped below.
                        var firstDeliveryDestinationId = sheetsOrderRowModel.SalesOrderRow.Deliveries
                            .Where(x => !x.IsDeleted)
                            .Select(x => x.DestinationId)
                            .FirstOrDefault();

                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // A null or 0 first destination skips the whole check.
                            if (!firstDeliveryDestinationId.IsNullOrZero())
                            {
                                var firstDestination = dbContext.Destinations.Where(x => x.Id == firstDeliveryDestinationId.Value).FirstOrDefault();

                                // The first delivery is compared with its own destination too, and
                                // it always matches.
                                foreach (var destinationItems in sheetsOrderRowModel.SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).ToList())
                                {
                                    // Deliveries whose destination is not found are skipped.
                                    var destination = dbContext.Destinations.Where(x => x.Id == destinationItems.DestinationId).FirstOrDefault();
                                    if (destination != null)
                                    {
                                        // Both SalesAgentId and SalesAgent2Id must be equal; a
                                        // difference in either gives a failure.
                                        if (firstDestination.SalesAgentId == destination.SalesAgentId && firstDestination.SalesAgent2Id == destination.SalesAgent2Id)
                                        {
                                            continue;
                                        }
                                        // The id reads as a padded row number and an unpadded
                                        // sequence, e.g. RowNumber 0 and Sequence 2 give "01.3".
                                        var destinationId = String.Format("{0:00}.{1}", sheetsOrderRowModel.SalesOrderRow.RowNumber + 1, destinationItems.Sequence + 1);
                                        context.AddFailure(String.Format(App.Resources.GetByKey("Validator.ValidationRules.Custom.Orders.Add.DeliveryDestinationAgentsNotCompatible"), destinationId));
                                    }
                                }
                            }
                        }
                    }
                });

            // Warns when both sheet sides reach the configured size.
            RuleFor(productionOrderRowModel => productionOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                {
                    var warnSheetsOrderRowMaxMeasure = AppSettings.GetValue<int>("Advanced.Orders.SheetsOrderRowsMaxMeasure");
                    // Both sides must be at or above the setting; with 2000, a 2500 by 2100 sheet
                    // fails while 2500 by 1800 passes.
                    if (sheetsOrderRowModel.SheetLength >= warnSheetsOrderRowMaxMeasure && sheetsOrderRowModel.SheetWidth >= warnSheetsOrderRowMaxMeasure)
                    {
                        // The resource text is used as a key for App.Resources, and the configured
                        // size fills its placeholder.
                        context.AddFailure(String.Format(App.Resources.GetByKey(Resources.Validator_ValidationRules_Custom_DynaSheets_MeasureWarning ?? ""), warnSheetsOrderRowMaxMeasure));
                    }
                });

            RuleFor(productionOrderRowModel => productionOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                {
                    // The duplicate-reference check runs only under IsCalrafen.
                    if (!CustomizedCode.IsCalrafen()) return;

                    // Looks for other sales rows with the same customer and references.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The first Where tests the model, not the row, so an empty customer
                        // reference returns no rows and nothing is reported.
                        var result = dbContext.SalesOrderRows.Where(x => !string.IsNullOrEmpty(sheetsOrderRowModel.Entity.CustomerReference))
                            .Where(x => x.Id != sheetsOrderRowModel.SalesOrderRow.Id)
                            .Where(x => x.Order.CustomerId == sheetsOrderRowModel.SalesOrderRow.Order.CustomerId)
                            .Where(x => x.Order.CustomerReference == sheetsOrderRowModel.SalesOrderRow.Order.CustomerReference)
                            .Where(x => x.CustomerReference == sheetsOrderRowModel.Entity.CustomerReference)
                            .Where(x => x.CustomerReferenceRow == sheetsOrderRowModel.Entity.CustomerReferenceRow).Include(x => x.Order.Customer).ToList();

                        // All matches go into a single failure, one line per order.
                        if (result.Count > 0)
                        {
                            string warningText = String.Concat(App.Resources.GetByKey("Orders.Warning.OrdersWithSameReferenceAlreadyExisting.Label"), ":");
                            foreach (var order in result)
                            {
                                // Each line reads document number, a dot, the two-digit one-based
                                // row, the order date as dd/MM/yyyy and the customer's Name1,
                                // separated by dashes.
                                warningText = String.Format("{0}{1}{2}.{3:00}-{4}-{5}", warningText, Environment.NewLine, order.Order.DocumentNumber, order.RowNumber + 1, order.Order.Date.ToString("dd/MM/yyyy"), order.Order.Customer.Name1);
                            }
                            context.AddFailure(warningText);
                        }
                    }
                });

            // Machine-measure check controlled by the blocking setting; the measure logic itself
            // is in DynaSheetsOrderRowModel.
            RuleFor(productionOrderRowModel => productionOrderRowModel as DynaSheetsOrderRowModel)
                .Custom((sheetsOrderRowModel, context) =>
                {
                    // With the setting off nothing is checked; the flag is then passed on as true.
                    bool shouldValidateMachineMeasures = AppSettings.GetValue<bool>("Orders.IsSheetsDimensionsValidationBlocking");
                    if (!shouldValidateMachineMeasures)
                    {
                        return;
                    }

                    // The static helper returns a message; null, empty or whitespace means the
                    // measures are accepted.
                    var machineMeasuresErrorMessage = DynaSheetsOrderRowModel.GetMachineMeasuresErrorValidator(sheetsOrderRowModel, shouldValidateMachineMeasures);

                    if (!String.IsNullOrWhiteSpace(machineMeasuresErrorMessage))
                    {
                        context.AddFailure(machineMeasuresErrorMessage);
                    }
                });
        }
    }
}
