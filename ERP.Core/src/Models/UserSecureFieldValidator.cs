/*
 * Validates a UserSecureField model, which needs a user or a role and also a secure field, and
 * reports each failure with a localized message.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using Humanizer;

namespace ERP.Core.Models
{
	/// <summary>
	/// Represent the <see cref="UserSecureField"/> validator
	/// </summary>
	public class UserSecureFieldValidator : AbstractValidator<BaseModel<UserSecureField, IGenericTable<ITableField>>>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UserSecureFieldValidator"/> class
		/// </summary>
		public UserSecureFieldValidator()
		{
			// This custom rule checks the whole model and fails only when both UserId and RoleId
			// are null or zero, so either one is enough.
			RuleFor((model) => model).Custom((model, context) =>
			{
				if (model.Entity.UserId.IsNullOrZero() && model.Entity.RoleId.IsNullOrZero())
				{
					context.AddFailure($"{Properties.Resources.UserSecureField_Validators_UserAndRole_Label}");
				}
			});

			// A null SecureFieldId and a zero one both fail, each with the same not-empty message.
			RuleFor((model) => model.Entity.SecureFieldId).NotNull().WithMessage($"{App.Resources.GetByKey("Validator.ValidationRules.Custom.NotEmpty.Text").FormatWith(App.Resources.GetByKey("Entities.SecureField.Properties.SecureField.Label"))}")
				.NotEqual(0).WithMessage($"{App.Resources.GetByKey("Validator.ValidationRules.Custom.NotEmpty.Text").FormatWith(App.Resources.GetByKey("Entities.SecureField.Properties.SecureField.Label"))}");
		}
	}
}
