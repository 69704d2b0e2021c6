/*
 * Holds one solution record, and every value is assigned through SetProperty of BaseEntity. The
 * machine and the machine section are each kept twice: as a nullable id and as a virtual
 * navigation object. Setting one of a pair does not change the other here.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A solution to a machine problem, with its title, description and date.
    /// </summary>
    public class Solution : BaseEntity
    {
        private DateTime _date;
        private string _description;
        /// <summary>
        /// Nullable, so a solution can exist with no machine, and null is a different value from 0.
        /// </summary>
        private int? _machineId;
        private int? _machineSectionId;
        private string _title;
        private int? _userId;

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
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

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public virtual Machine Machine { get; set; }
        public virtual MachineSection MachineSection { get; set; }
    }
}
