/*
 * Holds the problems' filter criteria: dates, state and priority in private fields, while
 * MachineId reads and writes the wrapped Problem itself. Every setter raises change notification
 * under its property's name so bound controls refresh.
 */
using System;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// The criteria of the problems' advanced filter; a null criterion is unset. The machine and
    /// its section are kept on the entity.
    /// </summary>
    public class ProblemFilterModel : BaseFilterModel<Problem, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Replacing null with a fresh Problem keeps Entity non-null, which MachineId relies on.
        /// </summary>
        public ProblemFilterModel(Problem entity = null)
            : base(entity ?? new Problem())
        {
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        private int? _stateId;
        public int? StateId
        {
            get => _stateId;
            set
            {
                _stateId = value;
                NotifyPropertyChanged(nameof(StateId));
            }
        }

        private int? _priorityId;
        public int? PriorityId
        {
            get => _priorityId;
            set
            {
                _priorityId = value;
                NotifyPropertyChanged(nameof(PriorityId));
            }
        }

        /// <summary>
        /// Because this writes through to Entity.MachineId, the criterion changes when that entity
        /// is edited elsewhere. A value set here is also seen by anything else holding the entity.
        /// </summary>
        public int? MachineId
        {
            get => Entity.MachineId;
            set
            {
                Entity.MachineId = value;
                NotifyPropertyChanged(nameof(MachineId));
            }
        }
    }
}
