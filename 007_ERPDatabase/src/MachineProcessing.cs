using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class MachineProcessing : BaseEntity
    {
        private string _code;
        private string _description;
        private int _machineId;

        public MachineProcessing()
        {
            MachineMeasure = new ObservableCollection<MachineMeasure>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value, nameof(MachineId)); }
        }

        public virtual ObservableCollection<MachineMeasure> MachineMeasure { get; set; }
    }
}
