/*
 * Declares validation rules for PopulateSK1ValuesViewModel using FluentValidation: six numeric
 * properties must each be present and non-zero, and failures are reported under localized display
 * names from the resource file.
 */
namespace ERP.Core.ViewModels.PopulateSK1Values
{
    using FluentValidation;

    /// <summary>
    /// This is a class which defines the validation rules for the viewmodel.
    /// </summary>
    public class PopulateSK1ValuesViewModelValidator : AbstractValidator<PopulateSK1ValuesViewModel>
    {
        /// <summary>
        /// Rules are registered once here and run each time the validator checks a view model
        /// instance.
        /// </summary>
        public PopulateSK1ValuesViewModelValidator()
        {
            // WithName replaces the property name in error messages with the localized label, and
            // zero is rejected as well as null, so an unset numeric value fails.
            this.RuleFor(viewmodel => viewmodel.Quantity).NotNull().NotEqual(0).WithName(Properties.Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_UnitWeight);
            this.RuleFor(viewmodel => viewmodel.TransactionTypeId).NotNull().NotEqual(0).WithName(Properties.Resources.EntityTypes_TransactionType_Label);
            this.RuleFor(viewmodel => viewmodel.Price).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_CustomerRow_Properties_Price_Label);
            this.RuleFor(viewmodel => viewmodel.UdcNumber).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_ProductTransaction_Properties_UdcNumber_Label);
            this.RuleFor(viewmodel => viewmodel.MachineId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_PurchaseCatalog_Properties_Machine_Label);
            this.RuleFor(viewmodel => viewmodel.ProductId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_Product_Properties_Product_Label);
        }
    }
}
