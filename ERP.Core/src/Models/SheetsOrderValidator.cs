/*
 * Validates a sheets order model with FluentValidation before it is saved. Field rules check text
 * lengths, required dates and the customer id. Custom rules then query the database for the
 * customer's block status and for the configured default measure unit and product category. A last
 * rule checks that the active sales rows share one VAT code. Each custom rule opens and disposes
 * its own database context on the selected connection string, so one validation run queries the
 * database several times.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Sheets order validator
    /// </summary>
    /// <seealso cref="FluentValidation.AbstractValidator{ERP.Domain.BaseModel{ERP.Database.Order, ERP.Database.IGenericTable{ERP.Database.ITableField}}}" />
    public class SheetsOrderValidator : AbstractValidator<BaseModel<Order, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SheetsOrderValidator"/> class.
        /// </summary>
        public SheetsOrderValidator()
        {
            // MaximumLength lets a null value through, so an order without a document number
            // passes this rule.
            RuleFor(orderModel => orderModel.Entity.DocumentNumber)
                .MaximumLength(30)
                .WithName(Properties.Resources.Entities_Order_Properties_DocumentNumber_Label);

            // Rejects both a null date and DateTime's default value, so an unset date is reported
            // either way.
            RuleFor(orderModel => orderModel.Entity.Date)
                .NotNull()
                .NotEqual(default(System.DateTime))
                .WithName(Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label);

            // An id of 0 is treated the same as a missing customer.
            RuleFor(orderModel => orderModel.Entity.CustomerId)
                .NotNull()
                .NotEqual(default(int))
                .WithName(Properties.Resources.Entities_Default_Properties_Customer_Label);

            RuleFor(orderModel => orderModel.Entity.CustomerReference)
                .MaximumLength(50)
                .WithName(Properties.Resources.Entities_Order_Properties_CustomerReference_Label);

            // Accepts every value up to int.MaxValue minus one. Comparison rules in
            // FluentValidation let null pass.
            RuleFor(orderModel => orderModel.Entity.CustomerReferenceRow)
                .LessThan(int.MaxValue)
                .WithName(Properties.Resources.Entities_Default_Properties_RowNumber_Label);

            // Only DateTime.MinValue itself fails; a null reference date passes.
            RuleFor(orderModel => orderModel.Entity.CustomerReferenceDate)
                .NotEqual(System.DateTime.MinValue)
                .WithName(Properties.Resources.Entities_Default_Properties_Date_Label);

            RuleFor(orderModel => orderModel).Custom((orderModel, context) =>
            {
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var currentCustomerId = orderModel.Entity.CustomerId;
                    // FirstOrDefault yields the default when the customer is not found or has the
                    // risk-blocking bypass active, and IsNullOrZero below treats both cases as
                    // unblocked.
                    var customerBlockId = databaseContext.Customers.Where(x => x.Id == currentCustomerId && !x.IsRiskBlockingsBypassActive).Select(x => x.BlockId).FirstOrDefault();

                    // Controllo se il cliente è a rischio
                    if (!MathExtensions.IsNullOrZero(customerBlockId))
                    {
                        // A full block and an orders block each reject the whole order, whatever
                        // its rows.
                        if (customerBlockId == CustomerModel.BlockedId || customerBlockId == CustomerModel.OrdersBlockId)
                        {
                            context.AddFailure(Properties.Resources.Entities_Default_Properties_BlockedCustomer_Label);
                        }

                        // Controllo se il cliente a rischio ha vincoli di blocco sulla produzione
                        if (customerBlockId == CustomerModel.ProductionOrdersBlockId)
                        {
                            // A production block only fails when new, non-deleted production rows
                            // exist. For example, an order whose production rows were all loaded
                            // from the database passes, but one added row fails it.
                            if (orderModel.Entity.ProductionOrderRows.Where(x => !x.IsDeleted && x.IsNew).Any())
                            {
                                context.AddFailure(Properties.Resources.Entities_Default_Properties_ProductionBlockedCustomer_Label);
                            }
                        }
                    }
                }
            });

            // The Id value is not used; keying the rule on Id makes the configuration check run
            // once per validation.
            RuleFor(orderModel => orderModel.Entity.Id).Custom((Id, context) =>
            {
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Controllo unità di misura predefinita
                    string defaultMeasureUnitCode = AppSettings.GetValue("ManufacturingInformations.SheetsOrdersDefaultMeasureUnit");
                    // Deleted units are excluded. FirstOrDefault on the int projection returns 0
                    // when nothing matches, which IsNullOrZero then catches.
                    int? measureUnit = databaseContext
                        .MeasureUnits
                        .Where(x => !x.IsDeleted && x.Code == defaultMeasureUnitCode)
                        .Select(x => x.Id)
                        .FirstOrDefault();

                    // Non ha trovato l'unità di misura
                    if (MathExtensions.IsNullOrZero(measureUnit))
                    {
                        context.AddFailure("Missing ManufacturingInformations.SheetsOrdersDefaultMeasureUnit");
                    }
                }
            });

            RuleFor(orderModel => orderModel.Entity.Id).Custom((Id, context) =>
            {
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Controllo categoria merceologica predefinita
                    string defaultProductCategoryCode = AppSettings.GetValue("ManufacturingInformations.SheetsOrdersDefaultProductCategory");
                    // Unlike the measure unit lookup, this query does not filter out deleted
                    // categories.
                    int? productCategoryId = databaseContext
                        .ProductCategories
                        .Where(x => x.Code == defaultProductCategoryCode)
                        .Select(x => x.Id)
                        .FirstOrDefault();

                    // Non ha trovato la categoria merceologica
                    if (MathExtensions.IsNullOrZero(productCategoryId))
                    {
                        context.AddFailure("Missing ManufacturingInformations.SheetsOrdersDefaultProductCategory");
                    }
                }
            });

            // Controllo IVA righe distinte
            RuleFor(orderModel => orderModel.Entity.SalesOrderRows).Custom((salesOrderRows, context) =>
            {
                // The setting is read on every validation, so changing it takes effect without
                // rebuilding the validator.
                bool sameVatIsEnabled = AppSettings.GetValue<bool>("Advanced.Orders.SalesOrderRowsMustHaveSameVat");

                if (sameVatIsEnabled)
                {
                    // Grouping by VatId gives one group per distinct VAT. For example, active rows
                    // with VAT ids 1, 1 and 2 form two groups and fail, while deleted rows are
                    // ignored.
                    if (salesOrderRows.Where(x => !x.IsDeleted).GroupBy(x => x.VatId).Distinct().Count() > 1)
                    {
                        // Se ha IVA diverse => Errore
                        context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.SalesOrderRows.MustHaveSameVAT"));
                    }
                }
            });
        }
    }
}
