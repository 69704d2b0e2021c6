/*
 * Raises non-blocking warnings when the sheet size falls outside the limits of the selected
 * machine's measure. A single custom rule reads the model's machine measure and machine and checks
 * four bounds. Each bound is independent, so one model can produce up to four messages. Each
 * message has the form "machine description: text (limit)".
 */
using ERP.Domain.Utilities.MathExtensions;

using FluentValidation;


namespace ERP.Core.ViewModels.DynaEstimates.SheetsLightEstimates
{
    /// <summary>
    /// Represents a sheets light estimates warning validator.
    /// </summary>
    /// <seealso cref="AbstractValidator{SheetsLightEstimatesViewModel}" />
    public class SheetsLightEstimatesWarningValidator : AbstractValidator<SheetsLightEstimatesViewModel>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SheetsLightEstimatesWarningValidator"/> class.
        /// </summary>
        public SheetsLightEstimatesWarningValidator()
        {
            RuleFor(sheetsOrderRowModel => sheetsOrderRowModel).Custom(
                (sheetsOrderRowModel, context) =>
                    {
                        var machineMeasure = sheetsOrderRowModel.MachineMeasure;
                        // Without a measure or a machine there are no limits and no description
                        // for the message, so no warning is produced.
                        if (machineMeasure != null)
                        {
                            var machine = sheetsOrderRowModel.Machine;
                            if (machine != null)
                            {
                                // A limit that is null or zero counts as unset and is skipped.
                                // Example: limit 500 and width 450 give one warning ending
                                // "(500)"; width 500 gives none, because the bound itself is
                                // allowed.
                                if (!machineMeasure.WarningMinSheetWidth.IsNullOrZero() && sheetsOrderRowModel.SheetWidth < machineMeasure.WarningMinSheetWidth)
                                {
                                    context.AddFailure(string.Format("{0}: {1} ({2})", machine.Description, Properties.Resources.Validator_ValidationRules_Custom_Boms_MinSheetWidth, machineMeasure.WarningMinSheetWidth));
                                }

                                if (!machineMeasure.WarningMinSheetLength.IsNullOrZero() && sheetsOrderRowModel.SheetLength < machineMeasure.WarningMinSheetLength)
                                {
                                    context.AddFailure(string.Format("{0}: {1} ({2})", machine.Description, Properties.Resources.Validator_ValidationRules_Custom_Boms_MinSheetLength, machineMeasure.WarningMinSheetLength));
                                }

                                // The maximum checks use a strict greater-than, so a width equal
                                // to the limit passes.
                                if (!machineMeasure.WarningMaxSheetWidth.IsNullOrZero() && sheetsOrderRowModel.SheetWidth > machineMeasure.WarningMaxSheetWidth)
                                {
                                    context.AddFailure(string.Format("{0}: {1} ({2})", machine.Description, Properties.Resources.Validator_ValidationRules_Custom_Boms_MaxSheetWidth, machineMeasure.WarningMaxSheetWidth));
                                }

                                // The length checks do not depend on the width checks, so width
                                // and length warnings can appear together.
                                if (!machineMeasure.WarningMaxSheetLength.IsNullOrZero() && sheetsOrderRowModel.SheetLength > machineMeasure.WarningMaxSheetLength)
                                {
                                    context.AddFailure(string.Format("{0}: {1} ({2})", machine.Description, Properties.Resources.Validator_ValidationRules_Custom_Boms_MaxSheetLength, machineMeasure.WarningMaxSheetLength));
                                }
                            }
                        }
                    });
        }
        #endregion

    }
}
