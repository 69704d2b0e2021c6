using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class MultiBomAssembly : BaseEntity
    {
        private int? _bomId;
        private string _description;
        private int _machineId;
        private int _subcontractorWorkId;

        public int? BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value, nameof(BomId)); }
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

        public int SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value, nameof(SubcontractorWorkId)); }
        }

        public virtual Bom Bom { get; set; }
    }
}
