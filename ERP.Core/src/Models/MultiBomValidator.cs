/*
 * Declares FluentValidation rules for a multi-BOM model. Simple rules check the code, status,
 * customer, product category and description. Several rules cast the model to MultiBomModel to
 * reach its inner BomModel. The BOM-component and code-uniqueness rules each open their own
 * database context. A final rule validates each non-deleted multi-BOM component through its own
 * model and copies those errors in under a numbered row header.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System.Data.Entity;
using System.Linq;
using ComboBoxItems = ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    public class MultiBomValidator : AbstractValidator<BaseModel<MultiBom, IGenericTable<ITableField>>>
    {
        public MultiBomValidator()
        {
            _ = RuleFor(multiBomModel => multiBomModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            // Null fails, and so do 0 and -1. The same pattern is used for the customer and the
            // product category.
            _ = RuleFor(multiBomModel => multiBomModel.Entity.BomStatusId)
                .NotNull()
                .NotEqual(0)
                .NotEqual(-1)
                .WithName(Resources.Entities_Bom_Properties_BomStatus_Label);

            _ = RuleFor(multiBomModel => multiBomModel.Entity.CustomerId)
               .NotNull()
               .NotEqual(0)
               .NotEqual(-1)
               .WithName(App.Resources.GetByKey("Entities.Bom.Properties.CustomerFullName.Label"));

            // This rule and the ones below reach the inner BomModel through an `as` cast to
            // MultiBomModel.
            _ = RuleFor(multiBomModel => (multiBomModel as MultiBomModel).BomModel.Entity.BomDetail.ProductCategoryId)
               .NotNull()
               .NotEqual(0)
               .NotEqual(-1)
               .WithName(Resources.Entities_Product_Properties_CommodityCategory_Label);


            _ = RuleFor(multiBomModel => (multiBomModel as MultiBomModel).BomModel.Description1)
                .NotEmpty()
                .MaximumLength(50)
                .WithName(Resources.Entities_Default_Properties_Description_Label);

            _ = RuleFor(multiBomModel => (multiBomModel as MultiBomModel).BomModel)
                    .Custom((bomModel, context) =>
                    {
                        // The check runs only when a customer is set, a last routing dynamic
                        // exists and the customer's pallet max height is non-null and non-zero.
                        if (!bomModel.Entity.CustomerId.IsNullOrZero() && bomModel.LastBomRoutingDynamic is not null && !bomModel.Customer.PalletMaxHeight.IsNullOrZero())
                        {
                            // The failure needs both heights to have values and the overall height
                            // to be strictly greater. For example, 1800 against a max of 1600
                            // fails, while equal heights pass.
                            if ((bomModel.LastBomRoutingDynamic.PalletOverallHeight > bomModel.Customer.PalletMaxHeight)
                                && (bomModel.LastBomRoutingDynamic.PalletOverallHeight.HasValue && bomModel.Customer.PalletMaxHeight.HasValue))
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.BomRouting.Validator.CustomersPalletMaxHeight.Label"));
                            }
                        }
                    });

            _ = RuleFor(multiBomModel => (multiBomModel as MultiBomModel).BomModel.Entity.BomComponents)
                .Custom((bomComponents, context) =>
                {
                    // A fresh context is created for each validation run and disposed when the
                    // lambda exits.
                    using var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                    bool addBomMachineComponent = false;

                    // Only components with a routing that are not deleted are checked. Each one
                    // costs a database query, and the loop stops at the first one whose routing
                    // output product group's material has the finished-good product type.
                    foreach (var bomComponent in bomComponents.ToList().Where(x => x.BomRouting is not null && !x.IsDeleted).ToList())
                    {
                        var finishedGodProductTypeId = ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                        var productTypeIdOut = databaseContext.ProductGroups.Where(x => x.Id == bomComponent.BomRouting.ProductGroupIdOut).Include("Material").Select(x => x.Material).Select(x => x.ProductTypeId).FirstOrDefault();

                        if (finishedGodProductTypeId == productTypeIdOut)
                        {
                            addBomMachineComponent = true;
                            break;
                        }
                    }

                    // The failure is added when no component qualifies, and also when the list is
                    // empty or every component is filtered out.
                    if (!addBomMachineComponent)
                    {
                        context.AddFailure(Resources.Validator_ValidationRules_Custom_Boms_Add_BomComponents_LastMachine);
                    }
                });

            _ = RuleFor(multiBomModel => multiBomModel.Entity.MultiBomComponents)
                .Custom((multiBomComponents, context) =>
                {
                    // An empty collection, or one where every component is deleted, fails.
                    var anyMultiBomComponent = multiBomComponents.Any(x => !x.IsDeleted);

                    if (!anyMultiBomComponent)
                    {
                        context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.MultiBoms.MustHaveOneComponents.Label") ?? "");
                    }
                });

            _ = RuleFor(multiBomModel => multiBomModel.Entity)
                .Custom((multiBom, context) =>
                {
                    using var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                    // The code must be unique against BOMs of other products and against other
                    // multi-BOMs. A BOM with the same ProductId does not count, and the
                    // multi-BOM's own Id is excluded. For example, a code used by another
                    // multi-BOM fails.
                    var anyBom = databaseContext.Boms.Any(x => !x.IsDeleted && x.Code == multiBom.Code && x.ProductId != multiBom.ProductId);
                    var anyMultiBom = databaseContext.MultiBoms.Any(x => !x.IsDeleted && x.Code == multiBom.Code && x.Id != multiBom.Id);

                    if (anyBom || anyMultiBom)
                    {
                        context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.MultiBoms.Code.AlreadyExist.Label") ?? "");
                    }
                });

            _ = RuleFor(multiBomModel => multiBomModel.Entity.MultiBomComponents)
                .Custom((multiBomComponents, context) =>
                {
                    // Each non-deleted component is wrapped in a MultiBomComponentModel so its own
                    // validation rules can run.
                    var details = multiBomComponents.Where(x => !x.IsDeleted).ToList().Select(x => new MultiBomComponentModel(x)).ToList();

                    foreach (var detail in details)
                    {
                            var isValid = detail.Validate();

                            if (!isValid && detail.HasErrors)
                            {
                                // Row numbers are 1-based positions in the non-deleted list. For
                                // example, the third kept component gets the row label followed by
                                // 3, and its messages are added after that header.
                                context.AddFailure($"{App.Resources.GetByKey("Entities.Default.Properties.Row.Label")} {details.IndexOf(detail) + 1}:");

                                foreach (var error in detail.Errors)
                                {
                                    context.AddFailure(error.ErrorMessage ?? "");
                                }
                            }

                            // Each wrapper is disposed after its errors have been copied, whether
                            // or not it was valid.
                            detail.Dispose();
                    }
                    details = null;
                });
        }
    }
}
