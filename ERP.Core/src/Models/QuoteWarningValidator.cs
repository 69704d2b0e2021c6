using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Non-blocking checks of a quote's header. The quote's warnings shown so far are those of its
    /// rows (QuoteRowWarningValidator, run by each row model); the header adds none of its own.
    /// </summary>
    public class QuoteWarningValidator : AbstractValidator<BaseModel<Quote, IGenericTable<ITableField>>>
    {
    }
}
