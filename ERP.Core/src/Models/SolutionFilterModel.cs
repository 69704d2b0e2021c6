using System;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// The criteria of the solutions' advanced filter; a null criterion is unset. The machine and
    /// its section are kept on the entity.
    /// </summary>
    public class SolutionFilterModel : BaseFilterModel<Solution, IGenericTable<ITableField>>
    {
        public SolutionFilterModel(Solution entity = null)
            : base(entity ?? new Solution())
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
    }
}
