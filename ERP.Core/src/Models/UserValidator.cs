/*
 * Validates a user edit model with FluentValidation rules that the constructor registers once. The
 * rules check for a role and a username, require a password only for new users, check that the
 * username is unique among non-deleted accounts in the authentication database, and check the
 * account kind chosen by a radio index. They also require at least one checked company, apply a
 * configurable password strength, and compare the password with its confirmation. Most rules cast
 * the model to UserModel with `as` and then read its members, so the validated instance is
 * expected to be a UserModel. Each Custom rule adds its own localized failure, and all failures
 * are collected together.
 */
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using Humanizer;
using System.Linq;
using ERP.Core.Components;

namespace ERP.Core.Models
{
    /// <summary>
    /// Validates a User Model
    /// </summary>
    class UserValidator : AbstractValidator<BaseModel<User, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserValidator()
        {
            // A null RoleId is rejected, and so is zero.
            RuleFor(userModel => userModel.Entity.RoleId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Rules.Properties.Role.Label"));
            // The username must be non-empty and at most 30 characters long.
            RuleFor(userModel => userModel.Entity.Username).NotEmpty().MaximumLength(30).WithName(App.Resources.GetByKey("Login.Username.Label"));
            // An empty password is an error only when the entity is new, so for an existing user
            // an empty field passes this rule.
            When(userModel => (userModel as UserModel).SecurePassword.Length == 0, () =>
            {
                RuleFor(userModel => userModel as UserModel)
                    .Custom((userModel, context) =>
                    {
                        if (userModel.Entity.IsNew)
                        {
                            context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.Users.Add.PasswordNotEmpty"));
                        }
                    });
            });
            When(userModel => !string.IsNullOrEmpty((userModel as UserModel).Entity.Username), () =>
            {
                RuleFor(userModel => userModel as UserModel)
                    .Custom((userModel, context) =>
                    {
                        // Each time this rule runs it creates a new authentication database
                        // context. The query skips deleted accounts and the user's own Id, so
                        // re-saving user 5 under its unchanged name matches only row 5 and adds no
                        // failure.
                        AuthenticationDatabaseContainer userformsdbContext = new AuthenticationDatabaseContainer();
                        if (userformsdbContext.Users.Any(x => x.isDeleted == false && x.Id != userModel.Entity.Id && userModel.Entity.Username.Equals(x.Username)))
                        {
                            context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.Users.Add.UsernameAlreadyUsed"));
                        }
                    });
            });

            // RadioButtonSelectedIndex selects the account kind. Index 0 validates the attached
            // Employee, 1 requires a SalesAgent and 2 requires a Customer. With index 0 and a null
            // Employee, no failure is added.
            When(userModel => (userModel as UserModel).RadioButtonSelectedIndex == 0, () =>
            {
                RuleFor(userModel => userModel as UserModel).Custom((userModel, context) =>
                {
                    if (userModel.Employee != null && !userModel.Employee.Validate())
                    {
                        context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.Users.Add.Employee"));
                        // The Employee's own errors are added after the general message, and a
                        // null message is added as an empty string.
                        foreach (var error in userModel.Employee.Errors)
                        {
                            context.AddFailure(error.ErrorMessage ?? "");
                        }
                    }
                });
            });

            When(userModel => (userModel as UserModel).RadioButtonSelectedIndex == 1, () =>
            {
                RuleFor(userModel => userModel as UserModel).Custom((userModel, context) =>
                {
                    if (userModel.SalesAgent == null)
                    {
                        context.AddFailure(App.Resources.GetByKey("Entities.Customer.AssignSalesAgent.Label"));
                    }
                });
            });

            When(userModel => (userModel as UserModel).RadioButtonSelectedIndex == 2, () =>
            {
                RuleFor(userModel => userModel as UserModel).Custom((userModel, context) =>
                {
                    if (userModel.Customer == null)
                    {
                        context.AddFailure(App.Resources.GetByKey("Entities.User.AssignCustomer.Label"));
                    }
                });
            });

            // The model fails when none of the available companies is checked.
            When(userModel => (userModel as UserModel).AvailableCompanies.Where(x => x.IsChecked).Count() == 0, () =>
            {
                RuleFor(userModel => userModel as UserModel).Custom((userModel, context) =>
                {
                    context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.Users.Add.CompanyRequired"));
                });
            });

            RuleFor(userModel => userModel as UserModel).Custom((userModel, context) =>
            {
                // When CustomizedCode.IsMilalor() is true, no strength rule is applied at all.
                if (CustomizedCode.IsMilalor()) 
                {
                    return;
                }

                // If the decrypted password is blank or only whitespace, the strength check is
                // skipped and the new-user rule decides whether an empty password is allowed.
                string plainPassword = Security.DecryptSecureString(userModel.SecurePassword, dpass => dpass);
                if (string.IsNullOrWhiteSpace(plainPassword))
                {
                    return;
                }

                // The minimum counts are read from application settings each time validation runs.
                int requiredLength = AppSettings.GetValue<int>("Security.Password.RequiredLength");
                int requiredUppers = AppSettings.GetValue<int>("Security.Password.RequiredUppers");
                int requiredLowers = AppSettings.GetValue<int>("Security.Password.RequiredLowers");
                int requiredSpecials = AppSettings.GetValue<int>("Security.Password.RequiredSpecials");
                int requiredDigits = AppSettings.GetValue<int>("Security.Password.RequiredDigits");

                int uppers = 0, lowers = 0, specials = 0, digits = 0;
                // Each character is counted in every category it matches. For example, "Ab1!"
                // gives length 4 with 1 upper, 1 lower, 1 digit and 1 special.
                foreach (char c in plainPassword)
                {
                    uppers = char.IsUpper(c) ? uppers + 1 : uppers;
                    lowers = char.IsLower(c) ? lowers + 1 : lowers;
                    // A character counts as special when it is a Unicode symbol or a punctuation
                    // character.
                    specials = char.IsSymbol(c) || char.IsPunctuation(c) ? specials + 1 : specials;
                    digits = char.IsDigit(c) ? digits + 1 : digits;
                }
                if (plainPassword.Length < requiredLength || uppers < requiredUppers || lowers < requiredLowers || specials < requiredSpecials || digits < requiredDigits)
                {                    
                    // The message is filled with the five minimums in this order: length, uppers,
                    // lowers, specials, digits.
                    context.AddFailure(string.Format(Core.Properties.Resources.Validator_ValidationRules_Custom_Users_Add_PasswordStrength, requiredLength, requiredUppers, requiredLowers, requiredSpecials, requiredDigits));
                }
            });
            RuleFor(userModel => userModel as UserModel).Custom((userModel, context) =>
            {
                // The passwords are compared with an exact string equality. This rule runs even
                // when both fields are empty, and two empty values pass.
                string plainPassword = Security.DecryptSecureString(userModel.SecurePassword, decr => decr);
                string confirmedPlainPassword = Security.DecryptSecureString(userModel.ConfirmSecurePassword, decr => decr);
                if (!confirmedPlainPassword.Equals(plainPassword))
                {
                    context.AddFailure(Core.Properties.Resources.Validator_ValidationRules_Custom_Users_Add_PasswordMatch);
                }
            });
        }
    }
}
