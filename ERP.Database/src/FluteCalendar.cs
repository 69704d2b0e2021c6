/*
 * Holds one calendar entry that ties a flute definition to a weekday, optionally narrowed to a
 * machine and to a supplier. Each scalar is kept in a private field and written only through the
 * inherited SetProperty. The three virtual navigation properties mirror the three key columns.
 */
using System;

namespace ERP.Database
{
    public class FluteCalendar : BaseEntity
    {
        /// <summary>
        /// New entries start with the deletion flag cleared, and the assignment goes through the
        /// overriding IsDeleted setter.
        /// </summary>
        public FluteCalendar()
        {
            IsDeleted = false;
        }

        #region Properties
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int _fluteDefinitionId;
        public int FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { SetProperty(ref _fluteDefinitionId, value); }
        }

        /// <summary>
        /// Null here, as in SupplierId below, leaves the entry unbound to a machine or supplier,
        /// while the flute definition key can never be null.
        /// </summary>
        private int? _machineId;
        public int? MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        private int? _supplierId;
        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        /// <summary>
        /// A plain int that nothing in this class limits to a weekday range or checks against other
        /// entries.
        /// </summary>
        private int _weekDay;
        public int WeekDay
        {
            get { return _weekDay; }
            set { SetProperty(ref _weekDay, value); }
        }

        #endregion
        #region Navigation Properties

        public virtual FluteDefinition FluteDefinition { get; set; }
        public virtual Machine Machine { get; set; }
        public virtual Supplier Supplier { get; set; }

        #endregion
    }
}
