using System;
using System.Collections.ObjectModel;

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
        private int? _multiBomId;

        public MultiBomAssembly()
        {
            MultiBomAssemblyRows = new ObservableCollection<MultiBomAssemblyRow>();
        }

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

        public int? MultiBomId
        {
            get { return _multiBomId; }
            set { SetProperty(ref _multiBomId, value, nameof(MultiBomId)); }
        }

        public virtual Bom Bom { get; set; }
        public virtual ObservableCollection<MultiBomAssemblyRow> MultiBomAssemblyRows { get; set; }
    }
}
