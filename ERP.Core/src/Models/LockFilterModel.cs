/*
 * Holds filter criteria for Lock records: a nullable user id that raises a property change
 * notification on each set, on top of the base filter model.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;

    public class LockFilterModel : BaseFilterModel<Lock, IGenericTable<ITableField>>
    {
        private int? _userId;

        public LockFilterModel(Lock entity = null) : base(entity ?? new Lock())
        {
            this.UserId = null;
        }

        public int? UserId
        {
            get => this._userId;
            set
            {
                this._userId = value;
                this.NotifyPropertyChanged(nameof(this.UserId));
            }
        }
    }
}
