/*
 * Checks an order model before it is saved, using FluentValidation rules that the constructor
 * registers once and that run again on every validation call. The rules read the order entity with
 * its production rows, sales rows, deliveries and expenses, together with application settings.
 * They also query the database through short-lived ErpDatabaseContainer instances opened on the
 * selected connection string. Some groups of rules apply only under a When condition: series in
 * use, the order type, or a customisation check. Each problem is added through context.AddFailure
 * as plain text, often prefixed with a job.row or row.sequence label counted from 1. Per-row
 * models such as SalesOrderRowModel, DeliveryModel and OrderExpenseModel are created, validated,
 * have their Errors copied and are then disposed.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// The validated type is BaseModel&lt;Order, IGenericTable&lt;ITableField&gt;&gt;, so every
    /// rule reaches the order through Entity. Rules that need members found only on OrderModel,
    /// such as Customer, CustomerModel and ProductionOrderRowModels, get them through an `as
    /// OrderModel` cast. The rule definitions are built once. The When predicates and Custom bodies
    /// run on each validation, so settings, customisation checks and database contents are read at
    /// validation time, not when the validator is constructed.
    /// </summary>
    public class OrderValidator : AbstractValidator<BaseModel<Order, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// FluentValidation runs the rules in the order they are declared and collects their
        /// failures in that order. The message list therefore follows this sequence: series, header
        /// fields, customer risk, production dates, sales agents, the type-specific groups, VAT,
        /// expenses and the customisation groups. Moving a RuleFor changes where its messages
        /// appear, not whether they are raised.
        /// </summary>
        public OrderValidator()
        {
            // The series rules apply only when document series are in use. The series must then be
            // set and non-zero.
            this.When(
                orderModel =>
                    {
                        // The predicate ignores the model and reads only SeriesHelpers.HasSeries,
                        // so both series rules are switched on or off together for every order,
                        // and this is decided each time validation runs.
                        return SeriesHelpers.HasSeries;
                    },
                () =>
                    {
                        // SeriesId is nullable, as the HasValue test below shows. A null value
                        // fails NotNull and a value of 0 fails NotEqual(0). WithName puts the
                        // localised series label in place of the property name in both messages.
                        this.RuleFor(orderModel => orderModel.Entity.SeriesId)
                            .NotNull()
                            .NotEqual(0)
                            .WithName(Resources.Entities_Default_Properties_Series_Label);

                        // The cast yields null for a model that is not an OrderModel.
                        this.RuleFor(orderModel => orderModel as OrderModel).Custom(
                            (orderModel, context) =>
                                {
                                    // Only an order with a customer reaches the link check. A null
                                    // SeriesId is reported by the NotNull rule above and adds no
                                    // second failure here. A SeriesId of 0 can fail both here and
                                    // in the NotEqual rule.
                                    if (orderModel.Entity.CustomerId != 0)
                                    {
                                        // A chosen series must be linked, through a live link, to
                                        // the order's customer. With no customer the link is not
                                        // checked.
                                        if (orderModel.Entity.SeriesId.HasValue
                                            && !orderModel.Customer.CustomerSeries.Any(
                                                x => !x.IsDeleted && x.SeriesId == orderModel.Entity.SeriesId))
                                        {
                                            // For example, take a customer linked to series 4 by a
                                            // live link and to series 7 by a deleted link.
                                            // SeriesId 4 passes and SeriesId 7 fails. The `?? ""`
                                            // keeps AddFailure from receiving a null message when
                                            // the resource has no text.
                                            context.AddFailure(
                                                Resources.Validator_ValidationRules_Custom_Orders_SeriesIsNotValidForThisDocument_Text ?? "");
                                        }
                                    }
                                });
                    });

            // DocumentNumber may hold at most 30 characters, so 30 passes and 31 fails.
            // FluentValidation's length rules let a null string pass.
            this.RuleFor(orderModel => orderModel.Entity.DocumentNumber)
                .MaximumLength(30)
                .WithName(Resources.Entities_Order_Properties_DocumentNumber_Label);
            // A Date that was never assigned fails NotEqual, because it still holds
            // default(DateTime). The label comes from the ProductTransaction document-date
            // resource rather than an order-specific one.
            this.RuleFor(orderModel => orderModel.Entity.Date)
                .NotNull()
                .NotEqual(default(DateTime))
                .WithName(Resources.Entities_ProductTransaction_Properties_DocumentDate_Label);
            // default(int) is 0, so this rule reports both a null id and a zero id. Several later
            // rules, covering live risk, the pallet check and payment terms, return early on a
            // missing customer and leave the report to this rule.
            this.RuleFor(orderModel => orderModel.Entity.CustomerId)
                .NotNull()
                .NotEqual(default(int))
                .WithName(Resources.Entities_Default_Properties_Customer_Label);
            // CustomerReference allows 50 characters, so 50 passes and 51 fails. A null value
            // passes, as with the document number.
            this.RuleFor(orderModel => orderModel.Entity.CustomerReference)
                .MaximumLength(50)
                .WithName(Resources.Entities_Order_Properties_CustomerReference_Label);
            // The row reference must stay below int.MaxValue.
            this.RuleFor(orderModel => orderModel.Entity.CustomerReferenceRow)
                .LessThan(int.MaxValue)
                .WithName(Resources.Entities_Default_Properties_RowNumber_Label);
            // A reference date may be null. If it is set, it must not be the default DateTime.
            this.RuleFor(orderModel => orderModel.Entity.CustomerReferenceDate)
                .NotEqual(default(DateTime))
                .WithName(Resources.Entities_Default_Properties_Date_Label);

            // The whole model is passed in, and the blocked-customer decision is left to
            // CustomerRiskHelper.GetBlockedCustomerErrors. Unlike the live-risk rule below, this
            // rule has no early return, so the helper is called whatever CustomerId holds.
            this.RuleFor(orderModel => orderModel).Custom((orderModel, context) =>
                {
                    // The filter is lazy and is enumerated only by the Any() call below, which
                    // stops at the first row that is both live and new. An order whose production
                    // rows are all saved or all deleted therefore passes false.
                    var newProdOrderRows =
                        orderModel.Entity.ProductionOrderRows.Where(x => !x.IsDeleted && x.IsNew);

                    // Blocked-customer errors depend on whether the order adds new live production
                    // rows.
                    foreach (string customerRiskError in CustomerRiskHelper.GetBlockedCustomerErrors(orderModel.Entity.CustomerId, newProdOrderRows.Any()))
                    {
                        // Each returned string becomes its own failure, in the helper's order,
                        // with no row or job prefix, because these messages concern the customer
                        // rather than a row.
                        context.AddFailure(customerRiskError);
                    }
                });

            // This rule needs OrderModel for CustomerModel. It builds two amount sequences: the
            // exposure that this order's new rows add, and the value of all its live rows. It
            // hands both to CustomerRiskHelper.GetLiveRiskErrors and forwards every error that
            // comes back. The comparison against the customer's limits happens inside the helper.
            this.RuleFor(orderModel => orderModel as OrderModel).Custom(
                (orderModel, context) =>
                    {
                        // The live risk check needs a customer. Without one, no amounts are built.
                        if (orderModel.Entity.CustomerId.IsNullOrZero())
                        {
                            // Returning adds no failure. A missing customer is already reported by
                            // the CustomerId rule.
                            return;
                        }

                        // Deleted rows and rows with zero or negative quantity are left out of
                        // both risk totals.
                        var salesOrderRows =
                            orderModel.Entity.SalesOrderRows.Where(x => !x.IsDeleted && x.Quantity > 0);
                        // newSalesOrderRows builds on the lazy salesOrderRows, so the IsDeleted,
                        // Quantity and IsNew filters are applied again each time the sequence is
                        // enumerated.
                        var newSalesOrderRows = salesOrderRows.Where(x => x.IsNew);

                        // Only new rows count as new exposure, and their amounts are divided by
                        // the row's exchange rate. The Select is lazy, so each SalesOrderRowModel
                        // is created and disposed again every time the risk helper enumerates the
                        // sequence.
                        var newAmounts = newSalesOrderRows.Select(
                            salesOrderRow =>
                            {
                                // The row model is built only to read Amount. The using block
                                // disposes it as soon as the value has been taken.
                                using (var salesOrderRowModel = new SalesOrderRowModel(salesOrderRow))
                                {
                                    // A missing exchange rate counts as 1, and a rate of exactly 0
                                    // is replaced by 1 so the division below can never divide by
                                    // zero. For example, an amount of 1000 at a rate of 1.25 gives
                                    // 800, while the same amount at rate 0 stays 1000.
                                    var shouldChangeDivisor = salesOrderRow.ExchangeRateValue
                                                              == 0;

                                    // For example, an amount of 250 at a rate of 0.5 contributes
                                    // 500. A rate below 1 raises a row's share of new exposure,
                                    // and a rate above 1 lowers it.
                                    return salesOrderRowModel.Amount
                                           / (shouldChangeDivisor
                                                  ? 1
                                                  : salesOrderRow.ExchangeRateValue);
                                }
                            });
                        // Unlike newAmounts, these amounts are taken as they stand, with no
                        // exchange-rate division, and they cover every live row with a positive
                        // quantity, new or not.
                        var amounts = salesOrderRows.Select(
                            salesOrderRow =>
                            {
                                // Each row gets the same kind of short-lived model as above, used
                                // only for its Amount.
                                using (var salesOrderRowModel = new SalesOrderRowModel(salesOrderRow))
                                {
                                    // For example, one saved row of 1000 and one new row of 500 at
                                    // rate 1.25 give amounts of 1000 and 500, while newAmounts
                                    // holds only 400.
                                    return salesOrderRowModel.Amount;
                                }
                            });

                        // The using disposes the customer model when the loop ends. The foreach
                        // pulls every error inside the block, so both lazy amount sequences are
                        // enumerated while the model is still alive.
                        using (var customerModel = orderModel.CustomerModel)
                        {
                            foreach (var customerRiskError in CustomerRiskHelper.GetLiveRiskErrors(
                                         customerModel,
                                         newAmounts,
                                         amounts))
                            {
                                // Live-risk messages are added as returned, without a row prefix.
                                context.AddFailure(customerRiskError);
                            }
                        }
                    });

            // When the setting is off, no database connection is opened at all. When it is on, one
            // context serves every job of the order and is closed after the last job.
            this.RuleFor(orderModel => orderModel.Entity.ProductionOrderRows)
                .Custom(
                    (
                        productionOrderRows,
                        context) =>
                    {
                        // The planning-status warning runs only when the blocking setting is on.
                        var shouldBlockOrderIfStatusNotAvailable = AppSettings.GetValue<bool>(
                            "ManufacturingInformations.ShouldBlockOrderIfStatusNotAvailable");
                        if (shouldBlockOrderIfStatusNotAvailable)
                        {
                            // The context is opened on whichever connection string is selected
                            // when validation runs.
                            using (var context1 = new ErpDatabaseContainer(
                                       DatabaseContextManager
                                           .ConnectionStringsManager.SelectedConnectionString))
                            {
                                // Deleted rows are skipped. The first row of each job stands for
                                // the job, and only the first live BOM of its product is checked.
                                foreach (var group in productionOrderRows
                                             .Where(x => !x.IsDeleted)
                                             .ToList().GroupBy(x => x.JobNumber))
                                {
                                    // Every failure is prefixed with the two-digit job number.
                                    var productionOrderRow = group.First();

                                    // The query has no OrderBy, so a product with several live
                                    // BOMs yields whichever id the database returns first.
                                    // FirstOrDefault gives the default id when the product has no
                                    // live BOM.
                                    var bomId = context1.Boms.Where(
                                            x => x.ProductId == productionOrderRow.ProductId
                                                 && !x.IsDeleted)
                                        .Select(x => x.Id).FirstOrDefault();

                                    // Jobs whose product has no live BOM get no planning-status
                                    // check and add no failure.
                                    if (!bomId.IsNullOrZero())
                                    {
                                        // Every message the helper passes to the callback becomes
                                        // a separate failure. For job 3 a message reads "03.",
                                        // then the BOM label, a colon and the helper's text, so
                                        // one BOM can yield several failures.
                                        SystemStatusHelper.ShouldWarnSystemStatus(
                                            context1,
                                            bomId,
                                            message =>
                                            context.AddFailure(
                                                $"{group.Key:00}.{Resources.Boms_BomNotesSummary_Bom}: {message}"));
                                    }
                                }
                            }
                        }
                    });

            // ProductionOrderRows is read without an IsDeleted filter, so every row in the
            // collection is compared with the order Date, deleted rows included.
            this.RuleFor(orderModel => orderModel)
                .Custom(
                    (
                        orderModel,
                        context) =>
                        {
                            // ToList takes a snapshot of the collection, so the loop is not
                            // affected by changes made to the entity's collection while it runs.
                            var productionOrderRows = orderModel.Entity.ProductionOrderRows.ToList();
            
                            foreach (var productionOrderRow in productionOrderRows)
                            {
                                // Row labels are job.row. JobRowNumber is zero-based, so row 0
                                // prints as 01.
                                if (productionOrderRow.ProductionDate < orderModel.Entity.Date)
                                {
                                    // For example, JobNumber 2 and JobRowNumber 0, with a
                                    // production date one day before the order date, give a
                                    // failure starting "02.01: ". A production date equal to the
                                    // order date passes, because the test is strictly less-than.
                                    context.AddFailure(
                                        $"{productionOrderRow.JobNumber:00}.{productionOrderRow.JobRowNumber+1:00}: {Resources.Validator_ValidationRules_Custom_Orders_Add_checkProductionDate}");
                                }
                            }
                        });

            // This rule checks that each delivery's destination has the same two sales agents as
            // the reference destination. Order rows and deliveries come from the entity, but
            // destinations and their agent ids are read from the database.
            this.RuleFor(orderModel => orderModel.Entity.SalesOrderRows)
                .Custom(
                    (
                        SalesOrderRows,
                        context) =>
                        {
                            // Sales agents must match across deliveries only when destinations do
                            // not pass their agents on. The reference is the first live delivery
                            // of the first sales row, even if that row is deleted.
                            if (SalesOrderRows.Any() && !DeliveryModel.ShouldInheritSalesAgentsFromDestination)
                            {
                                // The null-conditional covers an empty collection. When every
                                // delivery of the first row is deleted, the inner FirstOrDefault
                                // yields no id, and the rule compares nothing for the whole order.
                                var firstDeliveryDestinationId =
                                    SalesOrderRows.FirstOrDefault()?
                                        .Deliveries.Where(x => !x.IsDeleted).Select(x => x.DestinationId)
                                        .FirstOrDefault();

                                // The loop visits live rows only. The reference row was chosen
                                // before this filter was applied.
                                var rows = SalesOrderRows.Where(x => !x.IsDeleted).ToList();
                                foreach (var salesOrderRow in rows)
                                {
                                    // A new database context is opened for every live row, even
                                    // when there is no reference destination and the body does
                                    // nothing. Each context is disposed when its row is done.
                                    using (var erpDatabaseContainer = new ErpDatabaseContainer(
                                               DatabaseContextManager
                                                   .ConnectionStringsManager.SelectedConnectionString))
                                    {
                                        // With no reference destination nothing is compared, so
                                        // orders without deliveries pass.
                                        if (!firstDeliveryDestinationId.IsNullOrZero())
                                        {
                                            // The reference destination is queried again for each
                                            // row without Include, since only its SalesAgentId and
                                            // SalesAgent2Id are compared.
                                            var firstDestination = erpDatabaseContainer.Destinations.Where(
                                                x => x.Id == firstDeliveryDestinationId.Value).FirstOrDefault();

                                            // Every live delivery of the row is compared,
                                            // including the reference delivery, which always
                                            // matches its own agents.
                                            foreach (var destinationItems in salesOrderRow.Deliveries
                                                         .Where(x => !x.IsDeleted).ToList())
                                            {
                                                // A delivery whose destination id has no record is
                                                // skipped by the null check below. The two Includes
                                                // load the agent entities, but only the ids are
                                                // compared.
                                                var destination = erpDatabaseContainer.Destinations.Where(
                                                        x => x.Id == destinationItems.DestinationId)
                                                    .Include(nameof(Destination.SalesAgent))
                                                    .Include(nameof(Destination.SalesAgent2))
                                                    .FirstOrDefault();

                                                // Both agent slots must match the reference
                                                // destination's agents. The label is row.sequence,
                                                // both counted from 1.
                                                if (destination != null &&
                                                    (firstDestination.SalesAgentId != destination.SalesAgentId
                                                     || firstDestination.SalesAgent2Id != destination.SalesAgent2Id))
                                                {
                                                    // For example, RowNumber 0 with Sequence 2 gives
                                                    // "01.3".
                                                    var rowNumber = $"{salesOrderRow.RowNumber + 1:00}.{destinationItems.Sequence + 1}";
                                                    // The template comes from App.Resources by key and
                                                    // takes the row.sequence label as its only argument.
                                                    context.AddFailure(
                                                        string.Format(
                                                            App.Resources.GetByKey(
                                                                "Validator.ValidationRules.Custom.Orders.Add.DeliveryDestinationAgentsNotCompatible"),
                                                            rowNumber));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        });

            // TypeId decides the whole block below, so these rules run only for
            // FoldingCartonBoxesOrderId and RollCutOrderId orders. Folding-carton orders also meet
            // the last When group of the constructor, so both groups apply to them.
            When(
                orderModel =>
                    {
                        return orderModel.Entity.TypeId == OrderModel.FoldingCartonBoxesOrderId
                               || orderModel.Entity.TypeId == OrderModel.RollCutOrderId;
                    },
                () =>
                    {
                        // Rows are read through OrderModel.ProductionOrderRowModels, not the
                        // entity collection. For each model the rule validates it, runs the pallet
                        // check, copies its errors and then disposes it.
                        this.RuleFor(orderModel => orderModel as OrderModel).Custom((orderModel, context) =>
                            {
                                var productionOrderRows = orderModel.ProductionOrderRowModels;
                                foreach (var productionOrderRowModel in productionOrderRows)
                                {
                                    // productionModelErrorText also serves as a flag. It stays
                                    // empty unless the pallet check fails, and the header logic
                                    // further down tests it.
                                    var productionModelErrorText = string.Empty;
                                    // Validate is called first so that Errors is filled for the
                                    // block further down. The pallet check does not depend on the
                                    // result.
                                    var isValid = productionOrderRowModel.Validate();

                                    // With the customer flag set, a non-zero quantity must be a
                                    // whole multiple of the quantity per pallet on the BOM's
                                    // highest-sequence routing. For example, 1050 with 100 per
                                    // pallet fails, and 1000 passes.
                                    if (!orderModel.Entity.CustomerId.IsNullOrZero()
                                        && orderModel.Customer.OnlyUseBomQuantityPerPallet
                                        && productionOrderRowModel.Entity.Quantity != 0)
                                    {
                                        // A new database context is opened for each row that
                                        // reaches the pallet check, and closed when the check
                                        // ends.
                                        using (var erpDatabaseContainer = new ErpDatabaseContainer(
                                                   DatabaseContextManager
                                                       .ConnectionStringsManager.SelectedConnectionString))
                                        {
                                            // As in the other BOM lookups here, the first live BOM
                                            // of the product is taken without any ordering.
                                            var bomId = erpDatabaseContainer.Boms.Where(
                                                    x => x.ProductId == productionOrderRowModel.Entity.ProductId
                                                         && !x.IsDeleted)
                                                .Select(x => x.Id).FirstOrDefault();

                                            // Only components that have a routing are considered.
                                            // When no pallet quantity is found, or it is 0, the
                                            // check is skipped.
                                            var quantityPerPallet = erpDatabaseContainer.BomComponents
                                                .Include(nameof(BomComponent.BomRouting))
                                                .Where(
                                                    x => x.BomId == bomId && !x.IsDeleted
                                                                          && x.BomRoutingId != null)
                                                .OrderByDescending(x => x.BomRouting.Sequence)
                                                .Select(x => x.BomRouting.QuantityPerPallet)
                                                .FirstOrDefault();

                                            // For example, a quantity of 1050 with 100 per pallet
                                            // leaves 50, so the row fails and the template shows
                                            // 100 as the required multiple.
                                            if (!quantityPerPallet.IsNullOrZero()
                                                && productionOrderRowModel.Entity.Quantity
                                                % quantityPerPallet.Value != 0)
                                            {
                                                // The template is read by key through
                                                // ResourceManager, and the pallet quantity is its
                                                // only argument.
                                                productionModelErrorText = string.Format(
                                                    Resources.ResourceManager.GetString(
                                                        "Validator.ValidationRules.Custom.ProductionOrderRow.CustomerOnlyUseBomQuantityPerPallet"),
                                                    quantityPerPallet.Value);
                                                // The job.row header is written once here, so a
                                                // later invalid result does not repeat it.
                                                context.AddFailure($"{productionOrderRowModel.Entity.JobNumber:00}.{productionOrderRowModel.Entity.JobRowNumber + 1:00}:");
                                                // The header and the message are added as two
                                                // separate failures, header first.
                                                context.AddFailure(productionModelErrorText); 
                                            }
                                        }
                                    }

                                    // For example, a row with JobNumber 1 and JobRowNumber 2 that
                                    // fails both checks gives "01.03:", then the pallet message,
                                    // then each model error, under a single header.
                                    if (!isValid)
                                    {
                                        // The header is added only when the pallet check did not
                                        // already add it for this row.
                                        if (string.IsNullOrWhiteSpace(productionModelErrorText))
                                        {
                                            context.AddFailure($"{productionOrderRowModel.Entity.JobNumber:00}.{productionOrderRowModel.Entity.JobRowNumber + 1:00}:");
                                        }
                                        // Null error messages are added as empty strings.
                                        foreach (var error in productionOrderRowModel.Errors)
                                        {
                                            context.AddFailure(error.ErrorMessage ?? "");
                                        }
                                    }

                                    // The model is disposed only after its errors have been
                                    // copied, because reading Errors needs the model.
                                    productionOrderRowModel.Dispose();
                                }
                            });

                        // This rule checks the live deliveries of live production rows against
                        // their transaction types, using one database context for the whole order.
                        // Labels use RowNumber, not job numbers: RowNumber 1 with Sequence 0 gives
                        // "Spedizione 02.1". The messages are fixed text, not resources.
                        this.RuleFor(orderModel => orderModel.Entity.ProductionOrderRows)
                            .Custom(
                                (
                                    productionOrderRows,
                                    context) =>
                                    {
                                        using (var erpDatabaseContainer = new ErpDatabaseContainer(
                                                   DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                        {
                                            var prodOrderRows = productionOrderRows.Where(x => !x.IsDeleted).ToList();
                                            foreach (var prodRow in prodOrderRows)
                                            {
                                                foreach (var destiny in prodRow.Deliveries.Where(x => !x.IsDeleted).ToList())
                                                {
                                                    if (!destiny.TransactionTypeId.IsNullOrZero())
                                                    {
                                                        // The type model is built from the id and the shared
                                                        // context, and is disposed once both account-type
                                                        // flags have been read.
                                                        using (var transactionTypeModel = new DynaTransactionTypeModel(
                                                                   destiny.TransactionTypeId.Value,
                                                                   erpDatabaseContainer))
                                                        {
                                                            // A transaction type with a deposit account needs a
                                                            // deposit, and a supplier type needs a plant. A
                                                            // delivery without a transaction type fails on its
                                                            // own.
                                                            if (transactionTypeModel.IsAccountTypeIdDeposit
                                                                && destiny.DepositId.IsNullOrZero())
                                                            {
                                                                context.AddFailure(
                                                                    $"Spedizione {(prodRow.RowNumber + 1).ToString("00")}.{destiny.Sequence + 1}: Deposito Vuoto");
                                                            }

                                                            if (transactionTypeModel.IsAccountTypeIdSupplier
                                                                && destiny.PlantId.IsNullOrZero())
                                                            {
                                                                context.AddFailure(
                                                                    $"Spedizione {(prodRow.RowNumber + 1).ToString("00")}.{destiny.Sequence + 1}: Destino Fornitore Vuoto");
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // No type model is built for such a delivery, so
                                                        // neither the deposit check nor the plant check runs
                                                        // for it, and only this failure is added.
                                                        context.AddFailure(
                                                            $"Spedizione {(prodRow.RowNumber + 1).ToString("00")}.{destiny.Sequence + 1}: Tipo Movimento Vuoto");
                                                    }
                                                }
                                            }
                                        }
                                    });

                        // For each job with several live rows, this rule checks that the rows'
                        // outputs add up to the tool's Output, that each row's share of cycles
                        // matches the job's, and that every row's BOM has the same flute type. One
                        // database context is shared by all jobs.
                        this.RuleFor(orderModel => orderModel.Entity.ProductionOrderRows)
                            .Custom(
                                (
                                    productionOrderRows,
                                    context) =>
                                    {
                                        // These two customisations skip the whole cutter-output
                                        // and flute check.
                                        if (CustomizedCode.IsPapeleraTORDALIN())
                                        {
                                            return;
                                        }

                                        if (CustomizedCode.IsLandebex())
                                        {
                                            return;
                                        }

                                        using (var erpDatabaseContainer = new ErpDatabaseContainer(
                                                   DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                        {
                                            // Grouping happens in memory after ToList, so all live
                                            // rows with the same JobNumber form one job.
                                            var rows = productionOrderRows.Where(x => !x.IsDeleted).ToList();
                                            foreach (var jobProductionModelsGroup in rows.GroupBy(x => x.JobNumber))
                                            {
                                                // Only jobs with more than one row are checked. A
                                                // single-row job is never compared with its tool's
                                                // output.
                                                if (jobProductionModelsGroup.Count() > 1)
                                                {
                                                    // The first row's tool stands for the whole job.
                                                    // First() throws if that tool id has no Tools
                                                    // record.
                                                    if (!jobProductionModelsGroup.First().ToolId.IsNullOrZero())
                                                    {
                                                        // Only the first row's ToolId is read. The ToolId
                                                        // values of the other rows in the job are not
                                                        // compared.
                                                        var toolId = jobProductionModelsGroup.First().ToolId.Value;
                                                        var toolEntity = erpDatabaseContainer.Tools.Where(x => x.Id == toolId)
                                                            .First();
                                                        // Each row of the job adds up the NumberOut values
                                                        // greater than 1 on its live routings, or adds 1
                                                        // when it has none. For example, one row with a
                                                        // routing of NumberOut 2 and one row with no such
                                                        // routing give 2 + 1 = 3. That total must equal the
                                                        // tool's Output.
                                                        var jobToolOutput = jobProductionModelsGroup.Sum(
                                                            x => x.ProductionOrderRowRoutings.Where(
                                                                    a => !a.IsDeleted
                                                                         && a.NumberOut > 1).Select(b => b.NumberOut)
                                                                .DefaultIfEmpty(1).Sum());

                                                        // Equality is exact, so a job total of 3 against a
                                                        // tool Output of 4 fails.
                                                        var toolOutputCheck = jobToolOutput == toolEntity.Output;
                                                        if (!toolOutputCheck)
                                                        {
                                                            // The template receives the computed total first and
                                                            // the tool's Output second. For job 5 the message
                                                            // starts "05: ".
                                                            context.AddFailure(
                                                                $"{jobProductionModelsGroup.Key.ToString("00")}: {string.Format(Resources.Validator_ValidationRules_Custom_Orders_Add_CutterOutput, jobToolOutput, toolEntity.Output)}");
                                                        }

                                                        // jobFlutes gets one entry for each row whose
                                                        // product has a BOM, so rows without a BOM cannot
                                                        // cause a flute mismatch.
                                                        var jobFlutes = new List<string>();
                                                        // The group always holds at least two rows at this
                                                        // point, so DefaultIfEmpty(0) never supplies the
                                                        // value. The quantities of all rows are added
                                                        // together.
                                                        var sumJobQuantities =
                                                            jobProductionModelsGroup.Select(x => x.Quantity)
                                                                .DefaultIfEmpty(0)
                                                                .Sum();
                                                        // This is the number of tool cycles the whole job
                                                        // needs. For example, quantities 400 and 200 with a
                                                        // tool Output of 3 give 600 / 3 = 200 per row.
                                                        var expectedQuantityByRow =
                                                            sumJobQuantities / toolEntity.Output;
                                                        // Each row is compared with the job-wide share and
                                                        // adds its own failure under a job.row label.
                                                        foreach (var productionOrderModel in jobProductionModelsGroup)
                                                        {
                                                            var numberOut =
                                                                productionOrderModel.ProductionOrderRowRoutings.Where(
                                                                        x => !x.IsDeleted
                                                                             && x.NumberOut
                                                                             > 1).Select(x => x.NumberOut)
                                                                    .FirstOrDefault();
                                                            // A value of 0 means the row has no live routing
                                                            // with NumberOut above 1, so the row counts as one
                                                            // output and the division below never uses 0.
                                                            numberOut = numberOut == 0 ? 1 : numberOut;
                                                            // Only the first matching routing's NumberOut is
                                                            // used here, whereas the output total above adds all
                                                            // of them. Continuing the example, a row of 400 with
                                                            // NumberOut 2 gives 200, and a row of 200 with
                                                            // NumberOut 1 gives 200. The difference is 0, so the
                                                            // check passes.
                                                            var rowExpectedQuantity =
                                                                productionOrderModel.Quantity / numberOut;

                                                            // Math.Abs makes the gap symmetric, so a row above
                                                            // or below the job's share by the same amount is
                                                            // judged the same way.
                                                            var quantityCompare =
                                                                Math.Abs(
                                                                    expectedQuantityByRow - rowExpectedQuantity);
                                                            // A gap of at most 1 between the row's share and the
                                                            // job's share is accepted, which allows for rounding
                                                            // in the divisions.
                                                            var quantityCheck = quantityCompare <= 1;
                                                            // For example, JobNumber 4 and JobRowNumber 1 give
                                                            // "04.02: " before the title text.
                                                            if (!quantityCheck)
                                                            {
                                                                context.AddFailure(
                                                                    $"{productionOrderModel.JobNumber:00}.{productionOrderModel.JobRowNumber+1:00}: {Resources.Validator_ValidationRules_Custom_Orders_Add_CutterOutput_Title}");
                                                            }

                                                            // The first BOM found for the product is used,
                                                            // whether or not it is deleted, and products without
                                                            // a BOM add no flute.
                                                            var dbs = erpDatabaseContainer.Boms
                                                                .Where(x => x.ProductId == productionOrderModel.ProductId)
                                                                .Select(x => x.Id).FirstOrDefault();
                                                            // A product without any BOM adds no flute and is
                                                            // left out of the flute comparison.
                                                            if (!dbs.IsNullOrZero())
                                                            {
                                                                // The BomModel is built from the id and the shared
                                                                // context, and is disposed right after FluteType has
                                                                // been read.
                                                                using (var bomModel = new BomModel(dbs, erpDatabaseContainer))
                                                                {
                                                                    jobFlutes.Add(bomModel.FluteType);
                                                                }
                                                            }
                                                        }

                                                        // All rows of one job must share a flute type. The
                                                        // message lists every flute collected, duplicates
                                                        // included, separated by commas.
                                                        if (jobFlutes.Distinct().Count() > 1)
                                                        {
                                                            // Aggregate joins the entries in row order, so
                                                            // flutes B, B and C show as "B, B, C". Aggregate
                                                            // needs a non-empty sequence, and the Distinct count
                                                            // above guarantees at least two entries here.
                                                            context.AddFailure(
                                                                $"{jobProductionModelsGroup.Key.ToString("00")}: {Resources.Validator_ValidationRules_Custom_Orders_Add_Flutes_Title} ({jobFlutes.Aggregate((acc, i) => { return acc = $"{acc}, {i}"; })})");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    });

                        // For locked orders, this rule checks that planned or production dates
                        // fall on or before the shipping date of the matching sales row. One
                        // customisation check skips the whole rule.
                        this.RuleFor(orderModel => orderModel)
                            .Custom(
                                (
                                    orderModel,
                                    context) =>
                                    {
                                        if (CustomizedCode.IsLandebex())
                                        {
                                            return;
                                        }
                            
                                        // Shipping-date checks apply only to locked orders.
                                        if (orderModel.Entity.IsLocked)
                                        {
                                            // Only live production rows are visited, taken from a
                                            // snapshot of the collection.
                                            foreach (var productionOrderRow in
                                                     orderModel.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).ToList())
                                            {
                                                // Production and sales rows are paired by RowNumber.
                                                // A production row with no live sales row of the
                                                // same number is not checked.
                                                var salesOrderRow = orderModel.Entity.SalesOrderRows.Where(
                                                        x => x.RowNumber == productionOrderRow.RowNumber
                                                             && !x.IsDeleted)
                                                    .FirstOrDefault();

                                                // A database context is opened only for paired rows,
                                                // one per row, and closed at the end of that row's
                                                // checks.
                                                if (salesOrderRow != null)
                                                {
                                                    using (var erpDatabaseContainer = new ErpDatabaseContainer(
                                                               DatabaseContextManager
                                                                   .ConnectionStringsManager.SelectedConnectionString))
                                                    {
                                                        // A last-machine status with a father status belongs
                                                        // to a multi-component item. One without a father is
                                                        // the plain BOM's own last step. Only the first of
                                                        // each kind is used.
                                                        ProductionOrderRowRoutingStatus multiComponentStatus =
                                                            productionOrderRow.ProductionOrderRowRoutingStatus.Where(
                                                                x => !x.IsDeleted && x.IsLastMachine
                                                                                  && x.FatherProductionOrderRowRoutingStatusId
                                                                                      .HasValue).FirstOrDefault();

                                                        // Both statuses are chosen from the row's in-memory
                                                        // routing statuses, not from the database. The first
                                                        // live last-machine status of each kind is taken in
                                                        // collection order.
                                                        ProductionOrderRowRoutingStatus bomStatus =
                                                            productionOrderRow.ProductionOrderRowRoutingStatus.Where(
                                                                x => !x.IsDeleted && x.IsLastMachine
                                                                                  && !x.FatherProductionOrderRowRoutingStatusId
                                                                                      .HasValue).FirstOrDefault();

                                                        // Only saved sales rows can reach the status
                                                        // comparisons. The database query below needs a
                                                        // stored row.
                                                        if (!salesOrderRow.IsNew)
                                                        {
                                                            // The stored shipping date is read for the row's Id.
                                                            // When no live record is found, FirstOrDefault
                                                            // returns the default value, which differs from any
                                                            // set shipping date, so the checks go on.
                                                            var initialLikedDeliveryDate = erpDatabaseContainer.SalesOrderRows
                                                                .Where(x => !x.IsDeleted && x.Id == salesOrderRow.Id)
                                                                .Select(x => x.ShippingDate).FirstOrDefault();
                                                            // When a saved row's shipping date has not changed,
                                                            // continue moves on to the next production row, so
                                                            // the planning-date checks below run only for
                                                            // changed dates and for new rows.
                                                            if (initialLikedDeliveryDate == salesOrderRow.ShippingDate)
                                                            {
                                                                // continue skips the fallback comparison below as
                                                                // well. The using block still disposes the context
                                                                // before the next production row.
                                                                continue;
                                                            }

                                                            if (multiComponentStatus != null)
                                                            {
                                                                // Only the date part of EndTime is compared. An end
                                                                // time at any hour on the shipping day passes, and
                                                                // an end time on the following day fails.
                                                                if (multiComponentStatus.EndTime.Date > salesOrderRow.ShippingDate)
                                                                {
                                                                    // The row number in the message is RowNumber + 1, so
                                                                    // RowNumber 0 is shown as 1.
                                                                    context.AddFailure(string.Format(
                                                                                           Resources
                                                                                               .Validator_ValidationRules_Custom_Orders_ProductionDateOverShippingDate,
                                                                                           salesOrderRow.RowNumber
                                                                                           + 1));
                                                                }
                                                            }

                                                            // The plain BOM's planned end is compared only when
                                                            // this setting is on. The multi-component end above
                                                            // is always compared.
                                                            if (AppSettings.GetValue<bool>(
                                                                    "Advanced.Orders.ShouldConsiderLastPlanningStatus")
                                                                && bomStatus != null)
                                                            {
                                                                // The same message as the multi-component check is
                                                                // used, so both failures for one row read alike.
                                                                if (bomStatus.EndTime.Date > salesOrderRow.ShippingDate)
                                                                {
                                                                    context.AddFailure(string.Format(
                                                                                           Resources
                                                                                               .Validator_ValidationRules_Custom_Orders_ProductionDateOverShippingDate,
                                                                                           salesOrderRow.RowNumber
                                                                                           + 1));
                                                                }
                                                            }
                                                        }

                                                        // New sales rows, and rows with no last-machine
                                                        // planning status, fall back to comparing the
                                                        // production row's ProductionDate with the shipping
                                                        // date.
                                                        if (salesOrderRow.IsNew
                                                            || (multiComponentStatus == null && bomStatus == null))
                                                        {
                                                            // For example, a saved row whose shipping date has
                                                            // changed and which has no last-machine status skips
                                                            // both checks above and is judged here. A production
                                                            // date equal to the shipping date passes.
                                                            if (productionOrderRow.ProductionDate
                                                                > salesOrderRow.ShippingDate)
                                                            {
                                                                // This resource differs from the planning-status
                                                                // message above, so the user can tell which
                                                                // comparison failed.
                                                                context.AddFailure(
                                                                    string.Format(
                                                                        Resources
                                                                            .Validator_ValidationRules_Custom_Orders_Add_ShippingDate,
                                                                        salesOrderRow.RowNumber + 1));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    });

                        // When machine load is enabled, this rule compares each unplanned
                        // production row's ProductionDate with the latest free date of the
                        // machines on its routings. Several early returns end the rule for all
                        // rows that remain.
                        this.RuleFor(orderModel => orderModel)
                            .Custom(
                                (
                                    orderModel,
                                    context) =>
                                    {
                                        // Rows are visited in collection order. That order decides
                                        // which rows are checked before one of the returns below
                                        // stops the rule.
                                        foreach (var productionOrderRow in
                                                 orderModel.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).ToList())
                                        {
                                            // The machine-load settings are read once for every
                                            // production row.
                                            if (DRUtils.IsMachineLoadEnabled && DRUtils.ShouldMachineLoadValidateOrderSave)
                                            {
                                                if (!DRUtils.ShouldMachineLoadValidateOrderSaveWhenShouldSyncIsFalse
                                                    && !productionOrderRow.ShouldSync)
                                                {
                                                    // This return ends the whole rule, not just this
                                                    // row, so production rows after one with ShouldSync
                                                    // false are not checked either.
                                                    return;
                                                }

                                                // Despite its name, the list also collects second
                                                // free dates and, under one customisation, an
                                                // order-date-based value. Only its maximum is used.
                                                var allMachineFirstFreeDates = new List<DateTime>();
                                                using (var erpDatabaseContainer = new ErpDatabaseContainer(
                                                           DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                                {
                                                    // Without a session the user id is 0, and the
                                                    // permission test below is skipped.
                                                    var userId = SessionHandler.CurrentSession?.UserId ?? 0;
                                                    // The secure field is looked up by its fixed name.
                                                    // If it does not exist, the default id makes the
                                                    // permission test below false.
                                                    var secureFieldId = erpDatabaseContainer.SecureFields.Where(
                                                            x => !x.IsDeleted
                                                                 && x.Name == "ShouldWarnOrBlockMachineLoad")
                                                        .Select(x => x.Id)
                                                        .FirstOrDefault();
                                                    // A user whose ShouldWarnOrBlockMachineLoad secure
                                                    // field is both visible and read-only skips the
                                                    // machine-load check entirely. Without a session or
                                                    // without that field, the check runs.
                                                    if (!userId.IsNullOrZero() && !secureFieldId.IsNullOrZero()
                                                                               && erpDatabaseContainer.UserSecureFields.Any(
                                                                                   x => !x.IsDeleted && x.UserId == userId
                                                                                        && x.SecureFieldId == secureFieldId
                                                                                        && x.IsVisible && x.IsReadOnly))
                                                    {
                                                        // The query sits inside the row loop, so it runs
                                                        // again for each row until it returns.
                                                        return;
                                                    }

                                                    // Rows that already have planning statuses are left
                                                    // out of this check. Only unplanned rows are
                                                    // compared with machine free dates.
                                                    if (!erpDatabaseContainer.ProductionOrderRowRoutingStatus.Any(
                                                            x => x.ProductionOrderRowId == productionOrderRow.Id
                                                                 && !x.IsDeleted))
                                                    {
                                                        if (!productionOrderRow.IsNew)
                                                        {
                                                            // Despite its name, the variable holds only the
                                                            // stored ProductionDate of the row with this Id.
                                                            var existingProductionOrderRow = erpDatabaseContainer.ProductionOrderRows.Where(x => x.Id == productionOrderRow.Id)
                                                                .Select(x => x.ProductionDate).FirstOrDefault();

                                                            // For an existing row whose ProductionDate is
                                                            // unchanged from the database, the rule returns,
                                                            // which again stops the checks for the remaining
                                                            // rows.
                                                            if (existingProductionOrderRow == productionOrderRow.ProductionDate)
                                                            {
                                                                return;
                                                            }
                                                        }
                                            
                                                        var shouldUseFirstDate = AppSettings.GetValue<bool>(
                                                            "Advanced.Serialization.DrCorr.Interfaces.DrOutput.MachineLoad.ShouldUseFirstDate");
                                                        var machineGroupCorrugatorId = AppSettings.GetValue<int>(
                                                            "Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                                                        var machineGroupCorrugatorSingleId = AppSettings.GetValue<int>(
                                                            "Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
                                                        var machineGroupCorrugatorBagsId = AppSettings.GetValue<int>(
                                                            "Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
                                                        // These three group ids are used only by the
                                                        // customisation filter further down.
                                                        var filteredMachineGroupIds = new List<int>
                                                        {
                                                            machineGroupCorrugatorId,
                                                            machineGroupCorrugatorSingleId,
                                                            machineGroupCorrugatorBagsId
                                                        };
                                                        foreach (var productionOrderRowRouting in
                                                                 productionOrderRow.ProductionOrderRowRoutings.Where(
                                                                     x => !x.IsDeleted))
                                                        {
                                                            // Each routing's machine is read without change
                                                            // tracking. A routing whose MachineId matches no
                                                            // machine adds no dates.
                                                            var machine = erpDatabaseContainer.Machines.Where(
                                                                x => x.Id == productionOrderRowRouting.MachineId).AsNoTracking().FirstOrDefault();
                                                            if (machine != null)
                                                            {
                                                                // Under this customisation, machines in the three
                                                                // corrugator groups read from settings add no free
                                                                // dates. Everywhere else every machine counts.
                                                                if (!CustomizedCode.IsZALVIFEN()
                                                                    || !filteredMachineGroupIds.Contains(machine.MachineGroupId))
                                                                {
                                                                    // A machine with no FirstFreeDate adds no first
                                                                    // date, but its SecondFreeDate can still be added
                                                                    // below.
                                                                    if (machine.FirstFreeDate.HasValue)
                                                                    {
                                                                        allMachineFirstFreeDates.Add(machine.FirstFreeDate.Value);
                                                                    }

                                                                    // The second free date is added only when the
                                                                    // first-date-only setting is off, so the maximum
                                                                    // below can then be the later of the two.
                                                                    if (!shouldUseFirstDate)
                                                                    {
                                                                        if (machine.SecondFreeDate.HasValue)
                                                                        {
                                                                            allMachineFirstFreeDates.Add(
                                                                                machine.SecondFreeDate.Value);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // Only under this customisation does the order date
                                                        // plus machine lead time take part in the
                                                        // comparison.
                                                        if (CustomizedCode.IsMilalor())
                                                        {
                                                            var machineids = productionOrderRow.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).Select(x => x.MachineId).ToList();
                                                            // Lead times of every routing machine are summed
                                                            // into days, so a row that passes through machines
                                                            // of 2 and 3 days adds 5 days to the order date.
                                                            var timeout = erpDatabaseContainer.Machines.Where(a => machineids.Contains(a.Id)).AsNoTracking().ToList().Sum(x => x.LeadTime);

                                                            // No free date means no maximum to compare against,
                                                            // so the lead-time date is never the only entry in
                                                            // the list.
                                                            if (orderModel.Entity != null && allMachineFirstFreeDates.Any())
                                                            {
                                                                // The order date plus lead time is added only when
                                                                // it is later than every machine free date and at
                                                                // least one free date exists, so the greatest value
                                                                // is what the failure message shows.
                                                                if (orderModel.Entity.Date.AddDays(timeout) > allMachineFirstFreeDates.Max())
                                                                {
                                                                    // For example, with free dates on day 10 and day 12
                                                                    // of a month, an order date on day 9 and 5 days of
                                                                    // lead time give day 14. That date is added and
                                                                    // becomes the maximum, so a production date on day
                                                                    // 13 fails.
                                                                    allMachineFirstFreeDates.Add(orderModel.Entity.Date.AddDays(timeout));
                                                                }
                                                            }
                                                        } 

                                                        // The production date may not fall before the latest
                                                        // free date collected across all routing machines.
                                                        // The message shows that date as dd/MM/yyyy.
                                                        if (allMachineFirstFreeDates.Any()
                                                            && productionOrderRow.ProductionDate < allMachineFirstFreeDates.Max())
                                                        {
                                                            // The message is the resource text by key, followed
                                                            // by the latest date in parentheses in dd/MM/yyyy
                                                            // format.
                                                            context.AddFailure(
                                                                $"{Resources.ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.ProductionDate")} ({allMachineFirstFreeDates.Max():dd/MM/yyyy})");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    });

                        // The Select is lazy, so each SalesOrderRowModel is created only when the
                        // foreach reaches it, and it is disposed at the end of its own pass.
                        this.RuleFor(orderModel => orderModel.Entity.SalesOrderRows)
                            .Custom(
                                (
                                    salesOrderRows,
                                    context) =>
                                    {
                                        // Each live row is checked through its own model. A header
                                        // with the row number goes before that row's errors.
                                        foreach (var salesOrderRowModel in salesOrderRows.Where(x => !x.IsDeleted).ToList()
                                                     .Select(x => new SalesOrderRowModel(x)))
                                        {
                                            // Each row is checked by its own model's validator.
                                            // This rule only copies the results.
                                            var isValid = salesOrderRowModel.Validate();

                                            if (!isValid)
                                            {
                                                // The header is the row number counted from 1 with
                                                // two digits, so RowNumber 0 gives "01:".
                                                context.AddFailure(
                                                    $"{(salesOrderRowModel.Entity.RowNumber + 1).ToString("00")}:");

                                                foreach (var error in salesOrderRowModel.Errors)
                                                {
                                                    context.AddFailure(error.ErrorMessage ?? "");
                                                }
                                            }

                                            // Dispose comes after the errors have been copied.
                                            salesOrderRowModel.Dispose();
                                        }
                                    });

                        // This rule validates every live delivery of every live sales row through
                        // a DeliveryModel, and places each delivery's errors under its own header.
                        this.RuleFor(orderModel => orderModel.Entity.SalesOrderRows)
                            .Custom(
                                (
                                    salesOrderRows,
                                    context) =>
                                    {
                                        foreach (var salesOrderRow in salesOrderRows.Where(x => !x.IsDeleted).ToList())
                                        {
                                            // Delivery failures are grouped under a row.sequence
                                            // header, both numbered from 1.
                                            var deliveryModels = salesOrderRow.Deliveries.Where(x => !x.IsDeleted).ToList()
                                                .Select(x => new DeliveryModel(x));
                                            foreach (var deliveryModel in deliveryModels)
                                            {
                                                var isValid = deliveryModel.Validate();

                                                if (!isValid)
                                                {
                                                    // For example, RowNumber 0 with Sequence 1 gives
                                                    // "Spedizione 01.2:".
                                                    context.AddFailure(
                                                        $"Spedizione {(salesOrderRow.RowNumber + 1).ToString("00")}.{deliveryModel.Entity.Sequence + 1}:");

                                                    foreach (var error in deliveryModel.Errors)
                                                    {
                                                        context.AddFailure(error.ErrorMessage ?? "");
                                                    }
                                                }

                                                // Each delivery model is disposed after its errors
                                                // have been copied.
                                                deliveryModel.Dispose();
                                            }
                                        }
                                    });

                        // For each live sales row with a product, this rule finds the customer's
                        // catalog row in force on the order date and requires the quantity to
                        // reach its smallest lot.
                        this.RuleFor(orderModel => orderModel)
                            .Custom(
                                (
                                    orderModel,
                                    context) =>
                                {
                                    // Both catalog settings must be on for the minimum lot to
                                    // block.
                                    if (AppSettings.GetValue<bool>(
                                            "SalesCatalogs.IsSalesCatalogRowLotMinimumQtaBlocking")
                                        && AppSettings.GetValue<bool>(
                                            "SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo"))
                                    {
                                        foreach (var salesOrderRow in orderModel.Entity.SalesOrderRows
                                                     .Where(x => !x.IsDeleted).ToList())
                                        {
                                            // Rows without a product are not checked against the
                                            // catalog.
                                            if (!salesOrderRow.ProductId.IsNullOrZero())
                                            {
                                                // A database context is opened for each row that has
                                                // a product, and closed after the lookup.
                                                using (var erpDatabaseContainer = new ErpDatabaseContainer(
                                                           DatabaseContextManager
                                                               .ConnectionStringsManager.SelectedConnectionString))
                                                {
                                                    // Catalog rows match the customer and product, and
                                                    // they must be in force on the order date, with
                                                    // dates compared without time. The lowest Id wins
                                                    // when several match.
                                                    var salesCatalogRow = erpDatabaseContainer.SalesCatalogRows
                                                        .Include(nameof(SalesCatalogRow.SalesCatalogRowLots))
                                                        .Where(
                                                            x => x.CustomerId == orderModel.Entity.CustomerId
                                                                 && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(orderModel.Entity.Date)
                                                                 && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(orderModel.Entity.Date)
                                                                 && !x.IsDeleted
                                                                 && x.ProductId == salesOrderRow.ProductId)
                                                        .OrderBy(x => x.Id)
                                                        .FirstOrDefault();

                                                    if (salesCatalogRow != null)
                                                    {
                                                        // The smallest live lot quantity is the minimum.
                                                        // With no lots it is 0, and the row passes.
                                                        var minQtFromLots = salesCatalogRow.SalesCatalogRowLots.Where(x => !x.IsDeleted).OrderBy(x => x.Quantity)
                                                            .Select(x => x.Quantity).FirstOrDefault();
                                                        // For example, live lots of 100 and 500 give a
                                                        // minimum of 100. A quantity of 80 fails, and 100
                                                        // passes.
                                                        if (minQtFromLots > salesOrderRow.Quantity)
                                                        {
                                                            // The prefix is the localised row label and the
                                                            // two-digit row number, so RowNumber 2 gives the
                                                            // label followed by " 03: ".
                                                            var errorPrefixFormat = $"{Resources.Entities_Default_Properties_Row_Label} {salesOrderRow.RowNumber + 1:00}: ";
                                                            context.AddFailure(errorPrefixFormat + Resources.Validator_ValidationRules_SalesOrderRow_MinimumQuantityMustBeOverSalesCatalogLot);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                });
                    });

            // This group applies only to SheetsOrderId orders. It caps the square metres of sheets
            // orders dated today.
            When(orderModel => orderModel.Entity.TypeId == OrderModel.SheetsOrderId,
                () =>
                {
                    this.RuleFor(orderModel => orderModel).Custom((orderModel, context) =>
                    {
                        // The daily cap applies only to a sheets order with no live production
                        // rows whose document number still contains "####".
                        if (!orderModel.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).Any()
                            && orderModel.Entity.DocumentNumber.Contains("####"))
                        {
                            // A setting of 0 gives no limit, and the database is not queried.
                            var sheetsOrderDailyMaxM2 = AppSettings.GetValue<int>("ManufacturingInformations.SheetsOrderDailyMaxM2");
                            if (!sheetsOrderDailyMaxM2.IsNullOrZero())
                            {
                                using (var context1 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                {
                                    // The id is copied into a local so that the LINQ-to-Entities
                                    // expression below compares against a plain value.
                                    var sheetsOrdersType = OrderModel.SheetsOrderId;

                                    // Today's date is used, not the order's own date. Rows of
                                    // deleted orders are not filtered out here.
                                    var productionOrderRows = context1.ProductionOrderRows.Where(
                                            x => x.Order.TypeId == sheetsOrdersType && !x.IsDeleted
                                                 && DbFunctions.TruncateTime(x.Order.Date) ==
                                                 DbFunctions.TruncateTime(DateTime.Today))
                                        .AsNoTracking()
                                        .ToList();

                                    // When no sheets-order rows are dated today, the total stays
                                    // unknown and nothing is reported.
                                    if (productionOrderRows.Any())
                                    {
                                        // The total is built in decimal so that the sheet-area
                                        // division keeps its fraction.
                                        decimal productionOrdersTotalM2 = 0;

                                        foreach (var productionOrderRow in productionOrderRows)
                                        {
                                            // First() throws when a product in today's rows has no
                                            // BOM detail.
                                            var bomDetailM2 = context1.BomDetails.Where(
                                                    x => x.Bom.ProductId == productionOrderRow.ProductId)
                                                .AsNoTracking()
                                                .First();

                                            // Width times length divided by 1,000,000 gives the
                                            // area of one sheet, which is then multiplied by the
                                            // quantity. For example, 1000 × 800 / 1,000,000 = 0.8
                                            // per sheet, and 500 sheets give 400.
                                            productionOrdersTotalM2 += ((decimal) bomDetailM2.SheetWidth
                                                                        * (decimal) bomDetailM2.SheetLength / 1000000)
                                                                       * productionOrderRow.Quantity;
                                        }

                                        // Reaching the cap exactly already fails. A cap of 0
                                        // disables the check.
                                        if (productionOrdersTotalM2 >= sheetsOrderDailyMaxM2)
                                        {
                                            // The message has no row prefix, because the cap
                                            // concerns the day's orders as a whole.
                                            context.AddFailure(Resources.ResourceManager.GetString(
                                                "Validator.ValidationRules.Custom.Orders.Add.SheetsOrderDailyMaxM2") ?? "");
                                        }
                                    }
                                }
                            }
                        }
                    });
                });

            // The setting is read on every validation. When it is off, sales rows may use
            // different VAT codes.
            this.RuleFor(orderModel => orderModel.Entity.SalesOrderRows)
                .Custom(
                    (
                        salesOrderRows,
                        context) =>
                    {
                        if (AppSettings.GetValue<bool>("Advanced.Orders.SalesOrderRowsMustHaveSameVat"))
                        {
                            // GroupBy already yields one group per VatId, and a null VatId forms
                            // its own group, so any two different values among live rows fail.
                            var distinctVAT = salesOrderRows.Where(x => !x.IsDeleted).GroupBy(x => x.VatId)
                                .Distinct().Count();
                            // For example, live rows with VatId 1, 1 and 2 form two groups and
                            // fail, while 1, 1 and 1 form one group and pass.
                            if (distinctVAT > 1)
                            {
                                context.AddFailure(App.Resources.GetByKey(
                                    "Validator.ValidationRules.SalesOrderRows.MustHaveSameVAT"));
                            }
                        }
                    });

            // Each live expense is validated through its own OrderExpenseModel, and its errors are
            // copied into this validation.
            this.RuleFor(orderModel => orderModel.Entity.OrderExpenses).Custom(
                (
                    orderExpenses,
                    context) =>
                {
                    // A null expense collection is accepted.
                    if (orderExpenses != null)
                    {
                        // An expense collection that is empty or holds only deleted entries adds
                        // nothing.
                        if (orderExpenses.Any(x => !x.IsDeleted))
                        {
                            var orderExpenseModels = orderExpenses.Where(x => !x.IsDeleted).ToList()
                                .Select(x => new OrderExpenseModel(x));

                            foreach (var orderExpenseModel in orderExpenseModels)
                            {
                                // Expense errors are added without a row header.
                                var validationResult = orderExpenseModel.Validate();

                                if (!validationResult)
                                {
                                    foreach (var failure in orderExpenseModel.Errors)
                                    {
                                        context.AddFailure(failure.ErrorMessage ?? "");
                                    }
                                }

                                // Each expense model is disposed after its errors have been
                                // copied.
                                orderExpenseModel.Dispose();
                            }
                        }
                    }
                });

            // The predicate ignores the model and depends only on a customisation check, so the
            // payment-terms rule below is on or off for every order at once.
            When(salesorderRowModel => CustomizedCode.IsZaldaren(),
                () =>
                {
                    this.RuleFor(orderModel => orderModel.Entity).Custom(
                        (
                            order,
                            context) =>
                        {
                            // With no customer there is nothing to compare, and the missing
                            // customer is reported by the CustomerId rule.
                            if (order.CustomerId.IsNullOrZero())
                            {
                                return;
                            }

                            using (var erpDatabaseContainer = new ErpDatabaseContainer(
                                       DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                // The customer's stored payment method and deadline are read from
                                // the database without tracking, not from the order's in-memory
                                // customer.
                                var customer = erpDatabaseContainer.Customers
                                    .Where(x => x.Id == order.CustomerId).AsNoTracking().FirstOrDefault();

                                foreach (var salesOrderRow in order.SalesOrderRows.Where(x => !x.IsDeleted).ToList())
                                {
                                    // Each live row must carry the customer's stored payment
                                    // method and deadline. A null on either side counts as a
                                    // mismatch unless both are null.
                                    if (salesOrderRow.PaymentMethodId != customer.PaymentMethodId
                                        || salesOrderRow.DeadlineId != customer.DeadlineId)
                                    {
                                        // Each mismatching row adds a fixed-text failure prefixed
                                        // with its two-digit row number, so RowNumber 0 gives "01:
                                        // ".
                                        context.AddFailure(
                                            $"{(salesOrderRow.RowNumber+1).ToString("00")}: El método y las condiciones de pago no coinciden con los del cliente");
                                    }
                                }
                            }
                        });
                });

            // This customisation group is declared separately from the payment-terms group above,
            // with the same predicate, and checks multi-BOM orders in component invoice mode.
            When(salesorderRowModel => CustomizedCode.IsZaldaren(),
                () =>
                {
                    this.RuleFor(orderModel => orderModel.Entity).Custom(
                        (
                            order,
                            context) =>
                        {
                            // An order without a multi-BOM skips both component checks.
                            if (order.MultiBomId.IsNullOrZero())
                            {
                                return;
                            }

                            // With no invoice mode set, nothing is checked.
                            if (order.MultiBomInvoiceType == null)
                            {
                                return;
                            }

                            // Both component checks run only when the order has a multi-BOM and
                            // its invoice mode is Component.
                            if (order.MultiBomInvoiceType == MultiBomInvoiceMode.Component)
                            {
                                // One database context serves both the per-row check and the
                                // component check.
                                using (var erpDatabaseContainer = new ErpDatabaseContainer(
                                           DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                {
                                    var rows = order.SalesOrderRows.Where(x => !x.IsDeleted).ToList();

                                    foreach (var salesOrderRow in rows)
                                    {
                                        // The product's multi-BOM is queried once for each live
                                        // row.
                                        var existsMultiBom = erpDatabaseContainer.MultiBoms
                                            .Where(x => x.ProductId == salesOrderRow.ProductId && !x.IsDeleted)
                                            .Any();
                                        // In component invoicing, a row whose product has no live
                                        // multi-BOM may not get new deliveries. Saved deliveries
                                        // are allowed.
                                        if (!existsMultiBom)
                                        {
                                           // Only new live deliveries fail. Deliveries already
                                           // saved on such a row pass.
                                           if (salesOrderRow.Deliveries.Where(x => !x.IsDeleted && x.IsNew == true ).Any())
                                           {
                                               context.AddFailure($"{(salesOrderRow.RowNumber+1).ToString("00")}: La línea no puede tener entregas");
                                           }
                                        }
                                    }
                                    
                                    // Every component product of the multi-BOM must appear on some
                                    // live sales row. Whatever remains after removal makes the
                                    // order fail.
                                    var multiBomFinalCustomerIds = erpDatabaseContainer.MultiBomComponents.Where(
                                            x => x.MultiBomId == order.MultiBomId && !x.IsDeleted)
                                        .Select(x => x.Bom.ProductId).ToList();
                                    
                                    // The loop runs over a copy, which is what lets products be
                                    // removed from multiBomFinalCustomerIds while iterating.
                                    foreach (var product in multiBomFinalCustomerIds.ToList())
                                    {
                                        // If sales order contains the multi component product then remove it from list
                                        if (rows.Select(x => x.ProductId).Contains(product))
                                        {
                                            // Remove deletes the first matching entry only. If two
                                            // components share a product, one copy stays in the
                                            // list and the order fails. For example, components
                                            // for products 10 and 20 with rows only for product 10
                                            // leave 20, and the order fails.
                                            multiBomFinalCustomerIds.Remove(product);
                                        }
                                    }
                                    
                                    // The failure is fixed text with no row prefix, because it
                                    // concerns the order as a whole.
                                    if (multiBomFinalCustomerIds.Any())
                                    {
                                        // Ensure all is ordered.
                                        context.AddFailure("El multi partes debe tener todos los componentes");
                                    }
                                }
                            }
                        });
                });

            // Folding-carton orders meet this group in addition to the type group above. It checks
            // the sheet dimensions of each job's BOM when blocking is enabled.
            When(orderModel => orderModel.Entity.TypeId == OrderModel.FoldingCartonBoxesOrderId,
                () =>
                {
                    this.RuleFor(orderModel => orderModel.Entity).Custom(
                        (
                            order,
                            context) =>
                        {
                            // Sheet dimension parsing runs only when its blocking setting is on.
                            var sheetOrderDimensionsValidationBlocking = AppSettings.GetValue<bool>(
                                "Orders.IsSheetsDimensionsValidationBlocking");
                            // When the setting is off, no database connection is opened.
                            if (!sheetOrderDimensionsValidationBlocking)
                            {
                                return;
                            }

                            // One context serves all jobs and is also passed to ParseDimensions.
                            using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager
                                       .ConnectionStringsManager.SelectedConnectionString))
                            {
                                foreach (var group in order.ProductionOrderRows
                                             .Where(x => !x.IsDeleted).ToList()
                                             .GroupBy(x => x.JobNumber))
                                {
                                    // Only the first row's product is looked up, so the other rows
                                    // of the job do not affect this check.
                                    var productionOrderRow = group.First();

                                    // The first BOM of the job's first row is used, including
                                    // deleted BOMs.
                                    var bom = erpDatabaseContainer.Boms.Include(nameof(Bom.BomDetail))
                                        .Include($"{nameof(Bom.BomComponents)}.{nameof(BomComponent.BomRouting)}")
                                        .Where(x => x.ProductId == productionOrderRow.ProductId).FirstOrDefault();

                                    // A job whose product has no BOM is not parsed and adds no
                                    // failure.
                                    if (bom != null)
                                    {
                                        // ParseDimensions adds its failures straight into this
                                        // context, prefixed with the job number.
                                        BomModel.ParseDimensions(erpDatabaseContainer, context, bom, true, $"{group.Key:00}: ");
                                    }
                                }
                            }
                        });
                });
        }
    }
}
