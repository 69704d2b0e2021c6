using FluentValidation;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    /// <summary>
    /// Classe di validazione della vista <see cref="CorrugatedSheetDistributionViewModel"/>.
    /// </summary>
    public class CorrugatedSheetDistributionValidator : AbstractValidator<CorrugatedSheetDistributionViewModel>
    {
        #region constructors

        /// <summary>
        /// Costruttore del validatore.
        /// </summary>
        public CorrugatedSheetDistributionValidator()
        {
            // The handled quantity must match the arrived quantity exactly, so a split that leaves
            // any amount unassigned or over-assigned fails validation.
            RuleFor(x => x.CurrentQuantity)
                .Equal(x => x.ArrivedQuantity)
                .WithName(App.Resources.GetByKey("Quantità Gestita"));
        }

        #endregion
    }

    /// <summary>
    /// Classe di validazione della vista <see cref="CorrugatedSheetDistributionViewModel"/>.
    /// </summary>
    public class CorrugatedSheetDistributionWarningValidator : AbstractValidator<CorrugatedSheetDistributionViewModel>
    {
    }
}
