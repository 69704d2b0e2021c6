/*
 * Joins one tool to one machine through two int keys and matching virtual object properties. Both
 * ids start at 0, and nothing here prevents the same pair from being added twice.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a tool to a machine it fits.
    /// </summary>
    public class ToolMachine : BaseEntity
    {
        private int _machineId;
        private int _toolId;

        public int MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        public int ToolId
        {
            get { return _toolId; }
            set { SetProperty(ref _toolId, value); }
        }

        public virtual Tool Tool { get; set; }
        public virtual Machine Machine { get; set; }
    }
}
