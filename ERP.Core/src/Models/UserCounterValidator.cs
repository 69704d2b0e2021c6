using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// The user counter validator.
    /// </summary>
    public class UserCounterValidator : AbstractValidator<BaseModel<UserCounter, IGenericTable<ITableField>>>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserCounterValidator"/> class.
        /// </summary>
        public UserCounterValidator()
        {
            // A user id of zero counts as unset, so both null and zero fail; the label comes from
            // the lock user resource.
            this.RuleFor(userCounterModel => userCounterModel.Entity.UserId)
                .NotNull()
                .NotEqual(x => 0)
                .WithName(App.Resources.GetByKey("Entities.Lock.Properties.User.Label"));
        }

        #endregion
    }

}
