/*
 * Builds the quote header rules once, in the constructor, and FluentValidation then runs them
 * against the model's Entity, so a model whose Entity is null cannot be checked. In each rule,
 * WithName puts a localized resource label in place of the property name in the messages.
 */
using System;
using System.Linq;
using ERP.Domain.Helpers;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Validates a quote's header with the rules an order's header has for the same fields:
    /// series (when documents have series), document number, date, customer and its reference.
    /// </summary>
    public class QuoteValidator : AbstractValidator<BaseModel<Quote, IGenericTable<ITableField>>>
    {
        public QuoteValidator()
        {
            // The condition ignores the model and reads SeriesHelpers.HasSeries at each
            // validation, so the series rule follows that setting without the validator being
            // rebuilt.
            this.When(
                quoteModel => SeriesHelpers.HasSeries,
                () =>
                    {
                        this.RuleFor(quoteModel => quoteModel.Entity.SeriesId)
                            .NotNull()
                            .NotEqual(0)
                            .WithName(Resources.Entities_Default_Properties_Series_Label);
                    });

            this.RuleFor(quoteModel => quoteModel.Entity.DocumentNumber)
                .MaximumLength(30)
                .WithName(Resources.Entities_Order_Properties_DocumentNumber_Label);
            // default(DateTime) is DateTime.MinValue, so a date that was never set fails and any
            // real date passes.
            this.RuleFor(quoteModel => quoteModel.Entity.Date)
                .NotEqual(default(DateTime))
                .WithName(Resources.Entities_ProductTransaction_Properties_DocumentDate_Label);
            // Both rules apply, so a null customer and the id 0 are each rejected.
            this.RuleFor(quoteModel => quoteModel.Entity.CustomerId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.Entities_Default_Properties_Customer_Label);
            this.RuleFor(quoteModel => quoteModel.Entity.CustomerReference)
                .MaximumLength(50)
                .WithName(Resources.Entities_Order_Properties_CustomerReference_Label);
            // Only int.MaxValue itself fails this rule; every lower value passes.
            this.RuleFor(quoteModel => quoteModel.Entity.CustomerReferenceRow)
                .LessThan(int.MaxValue)
                .WithName(Resources.Entities_Default_Properties_RowNumber_Label);
            this.RuleFor(quoteModel => quoteModel.Entity.CustomerReferenceDate)
                .NotEqual(default(DateTime))
                .WithName(Resources.Entities_Default_Properties_Date_Label);
        }
    }
}
