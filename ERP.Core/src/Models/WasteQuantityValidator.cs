using ERP.Database;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// The WasteQuantity validator. This validator is used to validate the <see cref="WasteQuantityModel"/>
    /// </summary>
    public class WasteQuantityValidator : AbstractValidator<ERP.Domain.BaseModel<WasteQuantity, IGenericTable<ITableField>>>
    {
        #region Constructors and destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WasteQuantityValidator"/> class.
        /// </summary>
        public WasteQuantityValidator()
        {
            // Zero means no product transaction row is linked and is rejected.
            RuleFor(wasteQuantityModel => wasteQuantityModel.Entity.ProductTransactionRowId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.WasteQuantity.Properties.ProductTransactionRow.Label"));

            // A waste reason is required; the default id 0 fails.
            RuleFor(wasteQuantityModel => wasteQuantityModel.Entity.WasteReasonId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.WasteReasonQuantity.Properties.WasteReason.Label"));

            // The quantity may carry at most 4 decimals and 11 whole digits; zero and negatives
            // are not rejected here.
            RuleFor(wasteQuantityModel => wasteQuantityModel.Entity.Quantity)
                .NotNull()
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"));
        }

        #endregion Constructors and destructors
    }
}
