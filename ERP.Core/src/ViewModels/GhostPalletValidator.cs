/*
 * Validates a ghost pallet export by requiring a label count and a per-pallet quantity both above
 * zero; error messages name each field with localized resource text.
 */
using ERP.Core.Models;
using FluentValidation;

namespace ERP.Core.ViewModels
{
    public class GhostPalletValidator : AbstractValidator<GhostPalletExportModel>
    {
        public GhostPalletValidator()
        {
            // A zero value fails both GreaterThan and NotEmpty.
            RuleFor(ghostPallet => ghostPallet.LabelsNumber)
                .GreaterThan(0)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.LabelsNumber.Label"));

            RuleFor(ghostPallet => ghostPallet.QuantityPerPallet)
                .NotEmpty()
                .GreaterThan(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.PalletQuantity.Label"));
        }
    }
}
