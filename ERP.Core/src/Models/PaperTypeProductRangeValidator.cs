/*
 * Validates a paper type product range model. Each rule names the failing property with a label
 * from the application resources. Fixed rules require a product id and all four grammage and
 * height bounds. A custom rule queries the database so that a product already assigned to another
 * paper type is rejected when the range is new.
 */
using FluentValidation;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class PaperTypeProductRangeValidator : AbstractValidator<BaseModel<PaperTypeProductRange, IGenericTable<ITableField>>>
    {
        public PaperTypeProductRangeValidator()
        {
            var nameLabel = App.Resources.GetByKey("Entities.Product.Properties.Product.Label");
            // The model is cast to PaperTypeProductRangeModel to read ProductId; a model of
            // another type yields null and fails this rule.
            RuleFor(paperTypeProductRangeModel => (paperTypeProductRangeModel as PaperTypeProductRangeModel).ProductId)
                .NotEqual(0)
                .NotNull()
                .WithName(nameLabel);

            var minGrammageLabel = App.Resources.GetByKey("Entities.PaperTypeProductRange.Properties.MinGrammage.Label");
            // Only presence is checked here; the bounds are not compared with each other.
            RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity.MinGrammage)
                .NotNull()
                .WithName(minGrammageLabel);

            var maxGrammageLabel = App.Resources.GetByKey("Entities.PaperTypeProductRange.Properties.MaxGrammage.Label");
            RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity.MaxGrammage)
                .NotNull()
                .WithName(maxGrammageLabel);

            var minHeightLabel = App.Resources.GetByKey("Entities.PaperTypeProductRange.Properties.MinHeight.Label");
            RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity.MinHeight)
                .NotNull()
                .WithName(minHeightLabel);

            var maxHeightLabel = App.Resources.GetByKey("Entities.PaperTypeProductRange.Properties.MaxHeight.Label");
            RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity.MaxHeight)
                .NotNull()
                .WithName(maxHeightLabel);

            // The custom rule receives the entity and opens its own context for every validation.
            RuleFor(paperTypeProductRangeModel => paperTypeProductRangeModel.Entity)
               .Custom((paperTypeProductRangeModel, context) =>
               {
                   using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                   {
                       // The query finds matches only when the entity is new: another non-deleted
                       // row with the same ProductId under a different PaperTypeId. Rows of the
                       // same paper type never count.
                       var alreadyUse = dbContext.PaperTypeProductRanges.Where(x => x.PaperTypeId != paperTypeProductRangeModel.PaperTypeId && paperTypeProductRangeModel.IsNew && !x.IsDeleted && x.ProductId == paperTypeProductRangeModel.ProductId).Any();
                       if (alreadyUse)
                       {
                           // The failure message comes from resources and is attached to the
                           // Entity property.
                           context.AddFailure(App.Resources.GetByKey("Entities.PaperTypeProductRange.Properties.ProductAlreadyUseInOtherPaperTypes.Label"));
                       }
                   }
               });
        }
    }
}
