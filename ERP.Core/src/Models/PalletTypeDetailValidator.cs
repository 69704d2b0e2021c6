/*
 * Validates a pallet type detail model by requiring a sequence, a product and a quantity, and
 * labels each failure with a field name looked up from the app resources.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class PalletTypeDetailValidator : AbstractValidator<BaseModel<PalletTypeDetail, IGenericTable<ITableField>>>
    {
        public PalletTypeDetailValidator()
        {
            RuleFor(palletTypeDetailModel => palletTypeDetailModel.Entity.Sequence)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatus.Properties.Sequence.Label"));

            // A product id of zero fails here as well as a null one.
            RuleFor(palletTypeDetailModel => (palletTypeDetailModel as PalletTypeDetailModel).ProductId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));

            RuleFor(palletTypeDetailModel => palletTypeDetailModel.Entity.Quantity)
                .NotNull()
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"));
        }
    }
}
