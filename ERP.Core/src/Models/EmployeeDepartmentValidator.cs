/*
 * Validator for employee department models; its constructor adds no rules, so it checks nothing of
 * its own.
 */
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class EmployeeDepartmentValidator :
        AbstractValidator<BaseModel<EmployeeDepartment, IGenericTable<ITableField>>>
    {
        #region Constructors

        public EmployeeDepartmentValidator()
        {
        }

        #endregion
    }
}
