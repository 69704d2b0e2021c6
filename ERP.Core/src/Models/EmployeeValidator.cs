/*
 * Defines FluentValidation rules for any BaseModel whose entity is an Employee, checking the
 * entity's fields rather than the model's own. Each rule gets a display name from App.Resources by
 * key, so failure messages name the field with that text. The lookups happen once, when the
 * validator is constructed.
 */
using ERP.Database.Authentication;
using ERP.Domain;
using FluentValidation;
using System.Runtime.CompilerServices;

namespace ERP.Core.Models
{
    public class EmployeeValidator : AbstractValidator<BaseModel<Employee, Database.IGenericTable<Database.ITableField>>>
    {
        public EmployeeValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only strings. MaximumLength then caps
            // the length at 50 characters, or 20 for the phone number.
            RuleFor(employeeModel => employeeModel.Entity.Name).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Name.Label"));
            RuleFor(employeeModel => employeeModel.Entity.Surname).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Persons.Properties.Surname.Text"));
            RuleFor(employeeModel => employeeModel.Entity.Email).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Email.Label"));
            RuleFor(employeeModel => employeeModel.Entity.PhoneNumber).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"));
            // Each of the three cost ids must be set and must not be 0.
            RuleFor(employeeModel => employeeModel.Entity.MinCostId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.User.Properties.MinCostId.Label"));
            RuleFor(employeeModel => employeeModel.Entity.MaxCostId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.User.Properties.MaxCostId.Label"));
            RuleFor(employeeModel => employeeModel.Entity.SilentCostId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.User.Properties.SilentCostId.Label"));
        }
    }
}
