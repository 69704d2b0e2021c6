/*
 * Validates a product group model before it is saved, working on the ProductGroup entity the model
 * wraps. Most rules check one field of the entity for length, presence or a non-zero id, and label
 * errors with a localized field name from the resources. One custom rule queries the database for
 * another product group with the same code. Rules run in the order declared here.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Properties;
using FluentValidation;
using System.ComponentModel;
using System.Linq;
namespace ERP.Core.Models
{
    public class ProductGroupValidator : AbstractValidator<BaseModel<ProductGroup, IGenericTable<ITableField>>>
    {
        public ProductGroupValidator()
        {
            RuleFor(productGroupModel => productGroupModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            // The model's own Id is excluded, so re-saving a group whose code is unchanged passes.
            // Soft-deleted groups are skipped, so a code that only a deleted group holds can be
            // taken again.
            RuleFor(productGroupModel => productGroupModel.Entity).Custom((Entity, context) =>
            {
                // A context is opened and disposed on each run of this rule, against whichever
                // connection string is selected at validation time.
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var alreadyExisting = (from x in databaseContext.ProductGroups where x.Code == Entity.Code && x.Id != Entity.Id && !x.IsDeleted select x).Any();
                    if (alreadyExisting)
                    {
                        context.AddFailure(Resources.Entities_Default_Properties_CodeAlreadyUsed_Label);
                    }
                }
            });

            RuleFor(productGroupModel => productGroupModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // Rejects both a missing id and 0; the next three rules apply the same check.
            RuleFor(productGroupModel => productGroupModel.Entity.MainMeasureUnitId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.MainMeasureUnit.Label"));
            RuleFor(productGroupModel => productGroupModel.Entity.AlternativeMeasureUnitId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.AlternativeMeasureUnit.Label"));
            RuleFor(productGroupModel => productGroupModel.Entity.TreatmentId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.Treatment.Label"));
            RuleFor(productGroupModel => productGroupModel.Entity.MaterialId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductGroup.Properties.Material.Label"));
            // Only null fails here, so a count of 0 is accepted.
            RuleFor(productGroupModel => productGroupModel.Entity.EnabledDimensionsCount).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label"));
            RuleFor(productGroupModel => productGroupModel.Entity.ExternalCode).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            // Without NotNull a null id passes and only an explicit 0 fails. ValueMethodId and
            // ProductCategoryId below behave the same way.
            RuleFor(productGroupModel => productGroupModel.Entity.RequirementManagementId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductGroup.Properties.RequirementManagement.Label"));
            RuleFor(productGroupModel => productGroupModel.Entity.ValueMethodId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductGroup.Properties.ProductGroupsValueTypes.Label"));
            RuleFor(productGroupModel => productGroupModel.Entity.DecimalsNumber).NotNull().WithName(App.Resources.GetByKey("Entities.ProductGroup.Properties.DecimalsNumber.Label"));
            RuleFor(productGroupModel => productGroupModel.Entity.PriceDecimalsNumber).NotNull().WithName(App.Resources.GetByKey("Entities.ProductGroup.Properties.PriceDecimalsNumber.Label"));
            RuleFor(productGroupModel => productGroupModel.Entity.ProductCategoryId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"));
        }
    }
}
