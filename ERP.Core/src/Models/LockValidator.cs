/*
 * Defines FluentValidation rules for a lock model: its table id, table record id, session id and
 * Pid must each be non-null and not zero, and each failure message names the field with a label
 * looked up from the application's resources.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// The lock validator.
    /// </summary>
    public class LockValidator : AbstractValidator<BaseModel<Lock, IGenericTable<ITableField>>>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LockValidator"/> class.
        /// </summary>
        public LockValidator()
        {
            // A table id of 0 counts as unset here, so it fails just as a null would.
            this.RuleFor(lockModel => lockModel.Entity.TableId)
                .NotNull()
                .NotEqual(x => 0)
                .WithName(App.Resources.GetByKey("Entities.Counter.Properties.Table.Label"));

            // The label key is resolved once, when the validator is built, not on each validation.
            this.RuleFor(lockModel => lockModel.Entity.TableRecordId)
                .NotNull()
                .NotEqual(x => 0)
                .WithName(App.Resources.GetByKey("Entities.Lock.Properties.TableRecordId.Label"));

            // A session id of 0 fails validation.
            this.RuleFor(lockModel => lockModel.Entity.SessionId)
                .NotNull()
                .NotEqual(x => 0)
                .WithName(App.Resources.GetByKey("Entities.User.Properties.Sessions.Label"));

            // LockModel.Validate creates this validator only when none is set yet, then runs these
            // rules through base.Validate.
            this.RuleFor(lockModel => lockModel.Entity.Pid)
                .NotNull()
                .NotEqual(x => 0)
                .WithName(App.Resources.GetByKey("Entities.Lock.Properties.Pid.Label"));
        }

        #endregion
    }

}
