/*
 * Supplies no rules of its own, so the validator that RebateTransactionTypeModel installs adds no
 * checks on the entity.
 */
namespace ERP.Core.Models
{
    #region usings


    using Database;
    using Database.Authentication;
    using ERP.Core.Properties;
    using Domain;

    using FluentValidation;
    using Domain.Components;
    using Domain.Helpers;
    using System.Data.Entity;
    using System.Windows;
    using System.Windows.Controls;

    #endregion usings

    public class RebateTransactionTypeValidator : AbstractValidator<BaseModel<RebateTransactionType, IGenericTable<ITableField>>>
    {
    }
}
