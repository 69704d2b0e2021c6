/*
 * Validates a routing model with FluentValidation. Code is required and at most 20 characters,
 * description is required and at most 40, and the BOM prefix is optional but at most 10; each
 * field is named with a localized label. A custom rule on the routing details opens its own
 * database context. It requires at least one non-deleted detail whose output product group has a
 * material of the finished-good product type, and otherwise adds a resource message as a failure.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Core.Properties;
using FluentValidation;
using System.Linq;
using System.Data.Entity;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    public class RoutingValidator : AbstractValidator<BaseModel<Routing, IGenericTable<ITableField>>>
    {
        public RoutingValidator()
        {
            RuleFor(routingModel => routingModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            
            RuleFor(routingModel => routingModel.Entity.Description)
                .NotEmpty()
                .MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            RuleFor(routingModel => routingModel.Entity.BomsPrefix)
                .MaximumLength(10)
                .WithName(App.Resources.GetByKey("Entities.Routing.Properties.BomsPrefix.Label"));

            RuleFor(routingModel => routingModel.Entity.RoutingDetails)
                .Custom((routingDetails, context) =>
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var containsAtLastOneFinishedGoodAsLastMachine = false;
                        // Each non-deleted detail costs one query, and the loop stops at the first
                        // match. For example, with one deleted finished-good detail and one active
                        // detail of another type, nothing matches and the failure is added. An
                        // empty detail list also adds the failure.
                        foreach (var routingDetail in routingDetails.Where(x => !x.IsDeleted))
                        {
                            var productTypeFinishedGood = ProductGroupProductTypes.FinishedGood;
                            // When no product group has this id, FirstOrDefault yields the default
                            // value of ProductTypeId, and that value is compared like any other.
                            var routingDetailProductTypeInGroup = dbContext.ProductGroups
                                .Where(x => x.Id == routingDetail.ProductGroupIdOut)
                                .Include("Material")
                                .Select(x => x.Material)
                                .Select(x => x.ProductTypeId)
                                .FirstOrDefault();
                            if (productTypeFinishedGood == routingDetailProductTypeInGroup)
                            {
                                containsAtLastOneFinishedGoodAsLastMachine = true;
                                break;
                            }
                        }
                        if (!containsAtLastOneFinishedGoodAsLastMachine)
                        {
                            context.AddFailure(Resources.Validator_ValidationRules_Custom_Boms_Add_BomComponents_LastMachine);
                            
                        }
                    }
                });
        }
    }
}
