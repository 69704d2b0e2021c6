/*
 * Holds a quality filter with one nullable flute id that raises a change notification on every
 * set; the constructor starts it null and supplies a blank Quality when none is given.
 */
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    ///     Modelo de filtro para Calidades
    /// </summary>
    public class QualityFilterModel : BaseFilterModel<Quality, IGenericTable<ITableField>>
    {
        private int? _fluteId;
        public int? FluteId
        {
            get { return _fluteId; }
            set
            {
                _fluteId = value;
                NotifyPropertyChanged(nameof(FluteId));
            }
        }

        public QualityFilterModel(Quality entity = null) : base(entity ?? new Quality())
        {
            FluteId = null;
        }
    }
}
