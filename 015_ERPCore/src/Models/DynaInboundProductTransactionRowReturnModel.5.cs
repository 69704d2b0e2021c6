using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

using FluentValidation;


using ProductTransactionRowModel = ERP.Domain.BaseModel<ERP.Database.ProductTransactionRow, ERP.Database.IGenericTable<ERP.Database.ITableField>>;


namespace ERP.Core.Models
{
    public partial class DynaInboundProductTransactionRowReturnModel : ProductTransactionRowModel
    {
        public partial class DynaInboundProductTransactionRowReturnValidator : AbstractValidator<ProductTransactionRowModel>
        {
            public DynaInboundProductTransactionRowReturnValidator()
            {
                // Each rule adds at most one failure, so a row can report both the quantity and
                // the negative value message.
                this.RuleFor(language => language)
                    .Custom((productTransactionRowModel, context) =>
                    {
                        if (productTransactionRowModel.Entity.MainQuantity == 0m
                            && !MathExtensions.IsNullOrZero(productTransactionRowModel.Entity.ProductId)
                            && (productTransactionRowModel as DynaInboundProductTransactionRowReturnModel).ProductGroup.BlockZeroQuantityOnProductTransactions)
                        {
                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.QuantityWarning.Label"));
                        }
                    });

                _ = this.RuleFor(language => language)
                   .Custom((productTransactionRowModel, context) =>
                   {
                       // Either per-unit value being negative is enough; a zero value passes.
                       if ((productTransactionRowModel.Entity.ValuePerUnit < 0 || productTransactionRowModel.Entity.InvoiceValuePerUnit < 0) &&
                           !AppSettings.GetValue<bool>("DepositInformations.CanCreateInboundProductTransactionsWithNegativeValue"))
                       {
                           context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.NegativeValueWarning.Label"));
                       }
                   });
            }
        }
    }
}
