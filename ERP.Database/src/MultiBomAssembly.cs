using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// An assembly step of a multi-part bill of materials, with its machine or subcontractor work and rows.
    /// </summary>
    public class MultiBomAssembly : BaseEntity
    {
        private int? _bomId;
        private string _description;
        private int _machineId;
        private int? _subcontractorWorkId;
        private int? _multiBomId;
        private decimal _ratio;
        private int _oldId;

        public MultiBomAssembly()
        {
            MultiBomAssemblyRows = new ObservableCollection<MultiBomAssemblyRow>();
        }

        public int? BomId
        {
            get { return _bomId; }
            set { SetProperty(ref _bomId, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value); }
        }

        public int? MultiBomId
        {
            get { return _multiBomId; }
            set { SetProperty(ref _multiBomId, value); }
        }

        public decimal Ratio
        {
            get { return _ratio; }
            set { SetProperty(ref _ratio, value); }
        }

        public int OldId
        {
            get { return _oldId; }
            set { SetProperty(ref _oldId, value); }
        }

        public virtual Bom Bom { get; set; }
        public virtual ObservableCollection<MultiBomAssemblyRow> MultiBomAssemblyRows { get; set; }

        /// <summary>
        /// The routing step being edited for this assembly before it is saved on its BOM; held in
        /// memory only.
        /// </summary>
        public BomRouting TmpBomRouting { get; set; }
    }
}
