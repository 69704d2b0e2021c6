/*
 * Describes a checklist that is tied, through two nullable ids, to a machine, a machine section or
 * neither. It owns its rows through an observable collection created in the constructor.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A checklist of a machine or machine section, with its rows.
    /// </summary>
    public class CheckList : BaseEntity
    {
        private string _description;
        private int? _machineId;
        private int? _machineSectionId;
        private int? _typeId;

        public CheckList()
        {
            // Created here so a newly built checklist has an empty, non-null row collection that
            // can raise CollectionChanged as soon as rows are added.
            CheckListRows = new ObservableCollection<CheckListRow>();
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int? MachineId
        {
            get { return _machineId; }
            set { SetProperty(ref _machineId, value); }
        }

        public int? MachineSectionId
        {
            get { return _machineSectionId; }
            set { SetProperty(ref _machineSectionId, value); }
        }

        public int? TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value); }
        }

        public virtual Machine Machine { get; set; }
        public virtual MachineSection MachineSection { get; set; }
        public virtual ObservableCollection<CheckListRow> CheckListRows { get; set; }
        /// <summary>
        /// Navigation object for TypeId; its type is ComboBoxItem rather than a dedicated entity.
        /// </summary>
        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
    }
}
