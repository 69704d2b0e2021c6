using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AniloxTypeMachine : BaseEntity
    {
        private int? _aniloxTypeId;
        private int _machineId;
        private decimal _startupKg;

        public int? AniloxTypeId
        {
            get { return _aniloxTypeId; }
            set { SetProperty(ref _aniloxTypeId, value, nameof(AniloxTypeId)); }
        }

        public int MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value, nameof(MachineId)); }
        }

        public decimal StartupKg
        {
            get { return _startupKg; }
            set { SetProperty(ref _startupKg, value, nameof(StartupKg)); }
        }

        public virtual Machine Machine { get; set; }
    }
}
