/*
 * Rejects a BackInStockItem whose DepositId or TransactionTypeId is 0 or -1, naming each field by
 * a resource label in its messages; NotNull cannot fail on these non-nullable ints.
 */
using ERP.Core.Properties;
using FluentValidation;

namespace ERP.Core.ViewModels.BackInStockManager
{
    public class BackInStockItemValidator : AbstractValidator<BackInStockItem>
    {
        public BackInStockItemValidator()
        {
            RuleFor(backInStockItem => backInStockItem.DepositId)
                .NotNull()
                .NotEqual(0)
                .NotEqual(-1)
                .WithName(Resources.ComboBoxes_TransactionTypeAccountTypes_Items_Deposit);

            RuleFor(backInStockItem => backInStockItem.TransactionTypeId)
                .NotNull()
                .NotEqual(0)
                .NotEqual(-1)
                .WithName(Resources.Entities_ProductTransaction_Properties_TransactionType_Label);
        }
    }
}
