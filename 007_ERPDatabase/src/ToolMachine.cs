using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ToolMachine : BaseEntity
    {
        private int _machineId;
        private int _toolId;

        public int MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value, nameof(MachineId)); }
        }

        public int ToolId
        {
            get { return _toolId; }
            set { SetProperty(ref _toolId, value, nameof(ToolId)); }
        }

        public virtual Tool Tool { get; set; }
        public virtual Machine Machine { get; set; }
    }
}
