/*
 * Validates a FefcoBox model's entity fields with FluentValidation, and FefcoBoxModel.Validate
 * creates one when none is set. Display names come from resource keys read once, in the
 * constructor.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    // Here starts FefcoBoxValidator

    /// <summary>
    ///     The Fefco Box Validator class.
    /// </summary>
    public class FefcoBoxValidator : AbstractValidator<BaseModel<FefcoBox, IGenericTable<ITableField>>>
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="FefcoBoxValidator" /> class.
        /// </summary>
        public FefcoBoxValidator()
        {
            // A 41-character code passes NotEmpty but fails MaximumLength(40). The resource label
            // only names the field in messages.
            RuleFor(fefcoBoxModel => fefcoBoxModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(fefcoBoxModel => fefcoBoxModel.Entity.ExternalCode)
                .NotEmpty()
                .MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

            RuleFor(fefcoBoxModel => fefcoBoxModel.Entity.Description)
                .NotEmpty()
                .MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            // FefcoBoxModel.Path copies the converted image into Entity.Base64, so this fails
            // until a photo is chosen or the loaded entity already has one.
            RuleFor(fefcoBoxModel => fefcoBoxModel.Entity.Base64).NotEmpty().WithName("Base64");

            // With no NotEmpty rule, a null or empty option passes, while "ABCDEF" fails.
            RuleFor(fefcoBoxModel => fefcoBoxModel.Entity.FormatChangeOption)
                .MaximumLength(5).WithName(App.Resources.GetByKey("Entities.FefcoBox.Properties.FormatChangeOption.Label"));
        }
        #endregion
    }
	// Here ends FefcoBoxValidator
}
