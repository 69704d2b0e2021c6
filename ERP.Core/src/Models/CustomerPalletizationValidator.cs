/*
 * Declares FluentValidation rules that reject a customer palletization whose product id, quantity
 * per pallet or pallet type id equals zero. Each rule names its field with a label read from the
 * application resources.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class CustomerPalletizationValidator : AbstractValidator<BaseModel<CustomerPalletization, IGenericTable<ITableField>>>
    {
        public CustomerPalletizationValidator()
        {
            RuleFor(customerPalletizationModel => customerPalletizationModel.Entity.ProductId).NotEqual(0).WithName(App.Resources.GetByKey("Boms.BomNotesSummary.Product"));
            RuleFor(customerPalletizationModel => customerPalletizationModel.Entity.QuantityPerPallet).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductionOrderRowRoutings.Properties.QuantityPerPallet.Label"));
            RuleFor(customerPalletizationModel => customerPalletizationModel.Entity.PalletTypeId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.PalletType.Label"));
        }
    }
}
