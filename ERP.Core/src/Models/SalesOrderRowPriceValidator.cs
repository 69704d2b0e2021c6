/*
 * Sets the FluentValidation rule for a sales order row price model, checking the entity's Price
 * through its Entity property.
 */
namespace ERP.Core.Models
{
    #region usings

    using System.Windows;
    using System.Windows.Controls;

    using Database;
    using Database.Authentication;
    using Domain;
    using Domain.Components;
    using Domain.Helpers;
    using ERP.Core.Properties;
    using System.Data.Entity;

    using FluentValidation;

    #endregion usings

    public class SalesOrderRowPriceValidator : AbstractValidator<BaseModel<SalesOrderRowPrice, IGenericTable<ITableField>>>
    {
        public SalesOrderRowPriceValidator()
        {
            // NotEmpty also rejects the type's default value, so a Price of 0 fails along with a
            // null one.
            this.RuleFor(SalesOrderRowPriceModel => SalesOrderRowPriceModel.Entity.Price).NotEmpty().NotNull().WithName(App.Resources.GetByKey("Entities.SalesOrderRow.Properties.User.Label"));
        }
    }
}
