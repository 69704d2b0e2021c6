/*
 * Entity linking an anilox type to a machine with a decimal startup quantity in kilograms.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The startup kilograms of one anilox type on one machine.
    /// </summary>
    public class AniloxTypeMachine : BaseEntity
    {
        /// <summary>
        /// Nullable, and no AniloxType navigation is declared here; only the machine has one.
        /// </summary>
        private int? _aniloxTypeId;
        private int _machineId;
        private decimal _startupKg;

        public int? AniloxTypeId
        {
            get { return _aniloxTypeId; }
            set { SetProperty(ref _aniloxTypeId, value); }
        }

        public int MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        public decimal StartupKg
        {
            get { return _startupKg; }
            set { SetProperty(ref _startupKg, value); }
        }

        public virtual Machine Machine { get; set; }
    }
}
