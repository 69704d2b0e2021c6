/*
 * Declares FluentValidation rules for a pallet model's entity. SSCC and barcode must be filled in
 * and at most 100 characters long, product and deposit location are required, and the other
 * reference ids may not be 0. Quantity and linear meters are limited in decimal size, and the
 * external reference is limited to 50 characters. Each rule's messages show the field name taken
 * from the localized resource key passed to WithName.
 */
using FluentValidation;
using ERP.Core.Helpers;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    ///     Represents a validator for <see cref="Pallet" />
    /// </summary>
    public class PalletValidator : AbstractValidator<BaseModel<Pallet, IGenericTable<ITableField>>>
    {
        #region Constructors

        /// <summary>
        ///     Constructs a new PalletValidator
        /// </summary>
        public PalletValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only strings before the length limit is
            // checked.
            RuleFor(customerModel => customerModel.Entity.Sscc)
                .NotEmpty().MaximumLength(100)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(customerModel => customerModel.Entity.Barcode)
                .NotEmpty().MaximumLength(100)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            // Only the value 0 is rejected; a null value passes NotEqual, so without NotNull this
            // id is optional.
            RuleFor(customerModel => customerModel.Entity.InboundProductTransactionRowId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(customerModel => customerModel.Entity.OutboundProductTransactionRowId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            // NotNull combined with NotEqual(0) makes this id both required and non-zero, which
            // the other id rules do not enforce.
            RuleFor(customerModel => customerModel.Entity.ProductId)
                .NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(customerModel => customerModel.Entity.ProductionOrderRowId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(customerModel => customerModel.Entity.DepositLocationId)
                .NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(customerModel => customerModel.Entity.FatherPalletId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            // ScalePrecision(4, 15) allows at most 4 decimal places and 15 digits in total. For
            // example, 12345678901.2345 passes, while 1.23456 fails because it has five decimal
            // places.
            RuleFor(customerModel => customerModel.Entity.Quantity)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(customerModel => customerModel.Entity.ExternalReference)
                .MaximumLength(50)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(customerModel => customerModel.Entity.LinearMeters)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            // These two rules label their messages with the Certification and Declaration resource
            // keys instead of the Code key used by the rules above.
            RuleFor(customerModel => customerModel.Entity.CertificationId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Certification.Label"));

            RuleFor(customerModel => customerModel.Entity.DeclarationId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Declaration.Label"));
        }

        #endregion
    }
}
