/*
 * Holds the filter criteria used to narrow down flute calendar records. It wraps a flute calendar
 * entity and adds three optional criteria: supplier, machine and flute definition. Each criterion
 * raises a change notification whenever it is set. Property changes that reach this model are
 * passed on to the base class's entity change handler.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;
    using System.ComponentModel;

    public class FluteCalendarFilterModel : BaseFilterModel<FluteCalendar, IGenericTable<ITableField>>
    {
        private int? _supplierId;
        private int? _machineId;
        private int? _fluteDefinitionId;

        public int? SupplierId
        {
            get
            {
                return this._supplierId;
            }

            set
            {
                this._supplierId = value;
                this.NotifyPropertyChanged("SupplierId");
            }
        }

        public int? MachineId
        {
            get
            {
                return this._machineId;
            }

            set
            {
                this._machineId = value;
                this.NotifyPropertyChanged("MachineId");
            }
        }

        public int? FluteDefinitionId
        {
            get
            {
                return this._fluteDefinitionId;
            }

            set
            {
                this._fluteDefinitionId = value;
                this.NotifyPropertyChanged("FluteDefinitionId");
            }
        }

        /// <summary>
        /// A null entity is replaced with a new FluteCalendar, so the base class always receives an
        /// instance. The criteria are set through their setters, so each one raises a notification.
        /// </summary>
        public FluteCalendarFilterModel(FluteCalendar entity = null)
            : base(entity ?? new FluteCalendar())
        {
            this.SupplierId = null;
            this.MachineId = null;
            this.FluteDefinitionId = null;
        }

        /// <summary>
        /// This forwards the change to the base entity handler and adds no behaviour of its own.
        /// </summary>
        public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnEntityPropertyChanged(sender, e);
        }
    }
}
