/*
 * Models a machine's sections as a tree: each section names its parent by id, may belong to a
 * machine, and keeps a list of child sections. The constructor creates that list empty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A section of a machine in a tree of sections.
    /// </summary>
    public class MachineSection : BaseEntity
    {
        private int? _fatherMachineSectionId;
        private int? _machineId;
        private string _name;

        public MachineSection()
        {
            ChildrenMachineSections = new ObservableCollection<MachineSection>();
        }

        /// <summary>
        /// Null marks a root section. This id, FatherMachineSection and the parent's
        /// ChildrenMachineSections are separate members, so changing one here leaves the others as
        /// they are.
        /// </summary>
        public int? FatherMachineSectionId
        {
            get { return _fatherMachineSectionId; }
            set { SetProperty(ref _fatherMachineSectionId, value); }
        }

        public int? MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public virtual MachineSection FatherMachineSection { get; set; }
        public virtual ObservableCollection<MachineSection> ChildrenMachineSections { get; set; }
    }
}
