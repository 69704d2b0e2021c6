/*
 * Describes a processing a machine can do, by code and description, and owns the list of sheet
 * size measures for it. The constructor creates that list empty, so a new instance never starts
 * with a null collection.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A processing a machine does, with its sheet size limits.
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
            set { SetProperty(ref _code, value); }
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

        /// <summary>
        /// Observable, so adding or removing measures raises CollectionChanged for anything bound
        /// to it. The public setter lets callers replace the whole list.
        /// </summary>
        public virtual ObservableCollection<MachineMeasure> MachineMeasure { get; set; }
    }
}
