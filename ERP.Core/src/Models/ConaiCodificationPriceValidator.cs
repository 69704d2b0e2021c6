/*
 * Checks a ConaiCodificationPrice held in its model: a date and a price must both be set, and the
 * price is limited in digits; messages use the localized property labels.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Data.Entity;
using System.Windows;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
    /// <summary>
    /// Validator per la ConaiCodificationPrice
    /// </summary>
    class ConaiCodificationPriceValidator : AbstractValidator<BaseModel<ConaiCodificationPrice, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Costruttore di default
        /// </summary>
        public ConaiCodificationPriceValidator()
        {
            RuleFor(model => model.Entity.Date).NotNull().WithName(Resources.Entities_Default_Properties_Date_Label);
            // Price must fit 17 digits in all, with at most 7 after the decimal point, so
            // 1234567890.1234567 passes but 12345678901.5 fails with 11 integer digits.
            RuleFor(model => model.Entity.Price).NotNull().ScalePrecision(7, 17).WithName(Resources.Entities_Default_Properties_Price_Label);
        }
    }
}
