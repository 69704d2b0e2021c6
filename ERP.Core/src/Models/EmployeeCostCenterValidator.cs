/*
 * An empty FluentValidation validator for employee cost center models; it declares no rules.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class EmployeeCostCenterValidator : AbstractValidator<BaseModel<Database.Authentication.EmployeeCostCenter, IGenericTable<ITableField>>> { }
}
