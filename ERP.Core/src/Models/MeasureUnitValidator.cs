/*
 * Holds the validation rules for a measure unit model. Code, ExternalCode and Description must not
 * be empty and must fit within 20, 20 and 40 characters, and Type must not be -1. Each field is
 * named in messages by its resource label.
 */
using ERP.Domain;
using Meziantou.Framework;
using System;
using System.Linq.Expressions;
using ERP.Database;
using FluentValidation;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
    internal class MeasureUnitValidator : AbstractValidator<BaseModel<MeasureUnit, IGenericTable<ITableField>>>
    {
        public MeasureUnitValidator()
        {
            RuleFor(model => model.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(model => model.Entity.ExternalCode).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(model => model.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            RuleFor(model => model.Entity.Type).NotEqual(-1).WithName(App.Resources.GetByKey("Entities.Default.Properties.Type.Label"));
        }
    }
}
