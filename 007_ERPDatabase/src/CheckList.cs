using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CheckList : BaseEntity
    {
        private string _description;
        private int? _machineId;
        private int? _machineSectionId;
        private int? _typeId;

        public CheckList()
        {
            CheckListRows = new ObservableCollection<CheckListRow>();
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int? MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value, nameof(MachineId)); }
        }

        public int? MachineSectionId
        {
            get { return _machineSectionId; }
            set { SetProperty(ref _machineSectionId, value, nameof(MachineSectionId)); }
        }

        public int? TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value, nameof(TypeId)); }
        }

        public virtual Machine Machine { get; set; }
        public virtual MachineSection MachineSection { get; set; }
        public virtual ObservableCollection<CheckListRow> CheckListRows { get; set; }
        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
    }
}
