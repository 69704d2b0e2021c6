/*
 * Declares the rules a MailHistory entity must pass: the source table and record, the PDF
 * template, the sent date, the recipients and the attachment name must all be set.
 */
using System;
using System.Data.Entity;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    ///     Validation class of the mailhistory model
    /// </summary>
    public class MailHistoryValidator : AbstractValidator<BaseModel<MailHistory, IGenericTable<ITableField>>>
    {
        /// <summary>
        ///     Default constructor
        /// </summary>
        public MailHistoryValidator()
        {
            // NotEmpty rejects null, empty and default values, so an id of 0 fails.
            RuleFor(model => model.Entity.TableId).NotEmpty().WithName(App.Resources.GetByKey("Entities.Counter.Properties.Table.Label"));
            RuleFor(model => model.Entity.TableRecordId).NotEmpty().WithName(App.Resources.GetByKey("Entities.Lock.Properties.TableRecordId.Label"));
            RuleFor(model => model.Entity.PdfTemplate).NotEmpty().NotNull().WithName(App.Resources.GetByKey("EntityTypes.PdfTemplate.Label"));
            // A default DateTime, which is DateTime.MinValue, fails, so the sent date must be
            // filled in.
            RuleFor(model => model.Entity.SentDate).NotEmpty().NotEqual(DateTime.MinValue).NotNull().WithName(App.Resources.GetByKey("Entities.MailHistory.Properties.SentDate.Label"));
            // An empty string or empty collection of recipients fails as well as null.
            RuleFor(model => model.Entity.Recipients).NotEmpty().NotNull().WithName(App.Resources.GetByKey("Entities.Email.Properties.Recipients.Label"));
            RuleFor(model => model.Entity.AttachmentName).NotEmpty().NotNull().WithName(App.Resources.GetByKey("EntityTypes.Attachment.Label"));
        }
    }
}
