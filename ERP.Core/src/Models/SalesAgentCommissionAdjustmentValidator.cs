/*
 * Sets validation rules for a sales agent commission adjustment model, taking display names from
 * resource keys. The customer, product category and product ids must not be zero. The adjustment
 * value and transport deduction may hold at most 7 digits, with no more than 4 after the point.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Windows;
using System.Data.Entity;

namespace ERP.Core.Models
{
    #region Validaation

    public class SalesAgentCommissionAdjustmentValidator : AbstractValidator<BaseModel<SalesAgentCommissionAdjustment, IGenericTable<ITableField>>>
    {
        public SalesAgentCommissionAdjustmentValidator()
        {
            RuleFor(salesAgentModel => salesAgentModel.Entity.CustomerId)
                            .NotEqual(0)
                            .WithName(App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label"));
            RuleFor(salesAgentModel => salesAgentModel.Entity.ProductCategoryId)
                            .NotEqual(0)
                            .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // ScalePrecision(4, 7, false) counts trailing zeros. So 12.5000 uses scale 4 and
            // passes, while 12.50000 uses scale 5 and fails.
            RuleFor(salesAgentModel => salesAgentModel.Entity.AdjustmentValue)
                .ScalePrecision(4, 7, false)
                .WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.AdjustmentValue.Label"));
            RuleFor(salesAgentModel => salesAgentModel.Entity.ProductId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));
            RuleFor(salesAgentModel => salesAgentModel.Entity.TransportDeduction)
                .ScalePrecision(4, 7, false)
                .WithName(App.Resources.GetByKey("SalesAgents.SalesAgent.TransportAdjustment.Label"));
        }
    }
    #endregion
}
