/*
 * Defines FluentValidation rules for an incident model, with each field labelled by a localized
 * resource name. Required links must be present and non-zero, text fields have length limits, and
 * at least one of customer or supplier must be set. When the incident has hidden costs that are
 * not deleted, each one is validated through its own model. That model's errors are copied into
 * this result under a numbered heading.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation.Results;

namespace ERP.Core.Models
{
    public class IncidentValidator : AbstractValidator<BaseModel<Incident, IGenericTable<ITableField>>>
    {
        public IncidentValidator()
        {
            // Document number must be present, non-empty and at most 100 characters.
            RuleFor(incidentModel => incidentModel.Entity.DocumentNumber)
                .MaximumLength(100)
                .NotNull()
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));

            // Description must be non-empty and at most 400 characters.
            RuleFor(incidentModel => incidentModel.Entity.Description)
                .NotEmpty()
                .MaximumLength(400)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            RuleFor(incidentModel => incidentModel.Entity.DocumentDate)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"));

            // NotNull together with NotEqual(0) rejects both a missing id and the zero id.
            RuleFor(incidentModel => incidentModel.Entity.IncidentReasonId)
                    .NotNull()
                    .NotEqual(0)
                .WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.IncidentReasons.Text"));

            RuleFor(incidentModel => incidentModel.Entity.ProductionOrderRowId)
                    .NotNull()
                    .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label"));

            // Without NotNull, a null customer passes this rule and only zero fails; the custom
            // rule below is what requires a customer or a supplier.
            RuleFor(incidentModel => incidentModel.Entity.CustomerId)
                    .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"));

            // Same as customer: null passes here, and zero is rejected.
            RuleFor(incidentModel => incidentModel.Entity.SupplierId)
                    .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));

            RuleFor(incidentModel => incidentModel.Entity.ProductionOrderRowId)
                    .NotNull()
                    .NotEqual(0)
                .WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductionOrderRows.Text"));

            RuleFor(incidentModel => incidentModel.Entity.ProductId)
                    .NotNull()
                    .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.Product.Label"));

            RuleFor(incidentModel => incidentModel.Entity.Type)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.Notes.Properties.Type.Label"));

            RuleFor(incidentModel => incidentModel.Entity.UserId)
                    .NotNull()
                    .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Lock.Properties.User.Label"));

            // Adds a single failure when IsNullOrZero holds for both CustomerId and SupplierId; a
            // null entity skips the check.
            RuleFor(incidentModel => incidentModel.Entity)
                .Custom((incident, context) =>
                {

                    if (incident is not null)
                        if (incident.CustomerId.IsNullOrZero() && incident.SupplierId.IsNullOrZero())
                        {
                            context.AddFailure(Resources.Validator_ValidationRules_Custom_Incidents_InsertCustomerOrSupplier_Text);
                        }

                });

            // The hidden-cost rule runs only when at least one hidden cost is not marked deleted.
            When(incidentModel => incidentModel.Entity.IncidentHiddenCosts.Any(x => !x.IsDeleted), () =>
            {
                RuleFor(incidentModel => incidentModel.Entity.IncidentHiddenCosts)
                .Custom((IncidentHiddenCosts, context) =>
                {

                    // Deleted hidden costs are left out, and each remaining one is wrapped in its
                    // own model so it can run its own validation.
                    var incidentHiddenCostModels = IncidentHiddenCosts.Where(x => !x.IsDeleted).ToList().Select(x => new IncidentHiddenCostModel(x));

                    // One-based counter used to number the heading for each failing hidden cost.
                    var i = 1;
                    foreach (var incidentHiddenCostModel in incidentHiddenCostModels)
                    {
                        var incidentHiddenCostModelIsValid = incidentHiddenCostModel.Validate();
                        if (!incidentHiddenCostModelIsValid)
                        {
                            // Heading for a failing item, padded to two digits; for example, the
                            // third hidden cost gives "03:".
                            context.AddFailure($"{Resources.Entities_IncidentHiddenCost_Text} {i.ToString("00")}:");

                            foreach (ValidationFailure failure in incidentHiddenCostModel.Errors)
                            {
                                // A null error message is replaced with an empty string so a
                                // failure is still added.
                                context.AddFailure(failure.ErrorMessage ?? "");
                            }
                        }
                        // Each wrapper model is disposed right after it is checked, whether or not
                        // it was valid.
                        incidentHiddenCostModel.Dispose();
                        i++;
                    }
                });
            });
        }
    }
}
