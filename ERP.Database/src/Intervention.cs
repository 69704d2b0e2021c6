/*
 * Models a maintenance intervention on a machine or a machine section. It holds planned, real and
 * machine-stop times, a state, to-do and done text, an optional checklist, and the products used,
 * as InterventionRows. The constructor creates the rows collection, so products can be added to a
 * new intervention right away. Ids and navigation objects sit side by side, and setting one does
 * not update the other in this class.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A maintenance intervention on a machine or machine section: times, state, checklist and rows.
    /// </summary>
    public class Intervention : BaseEntity
    {
        private DateTime? _date;
        /// <summary>
        /// The three durations are non-nullable TimeSpan values, so a new intervention starts at
        /// TimeSpan.Zero for each rather than at null. Subtraction compares them directly: a
        /// RealTime of 2:30 minus an ExpectedTime of 2:00 gives a 30-minute overrun.
        /// </summary>
        private TimeSpan _expectedTime;
        private int? _interventionCheckListId;
        /// <summary>
        /// MachineId and MachineSectionId are both nullable and independent, so an intervention can
        /// name a machine, a section, both or neither. Nothing here checks that the section belongs
        /// to the machine.
        /// </summary>
        private int? _machineId;
        private int? _machineSectionId;
        private TimeSpan _machineStopTime;
        private TimeSpan _realTime;
        private int? _supplierId;
        private string _title;
        private int? _userId;
        private string _doneDescription;
        /// <summary>
        /// StateId is a nullable int. StateIdComboBoxItem below is a separate ComboBoxItem that
        /// this class does not keep in step with it.
        /// </summary>
        private int? _stateId;
        private string _toDoDescription;

        public Intervention()
        {
            InterventionRows = new ObservableCollection<InterventionRow>();
        }

        public DateTime? Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public TimeSpan ExpectedTime
        {
            get { return _expectedTime; }
            set { SetProperty(ref _expectedTime, value); }
        }

        public int? InterventionCheckListId
        {
            get { return _interventionCheckListId; }
            set { SetProperty(ref _interventionCheckListId, value); }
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

        public TimeSpan MachineStopTime
        {
            get { return _machineStopTime; }
            set { SetProperty(ref _machineStopTime, value); }
        }

        public TimeSpan RealTime
        {
            get { return _realTime; }
            set { SetProperty(ref _realTime, value); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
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

        public string DoneDescription
        {
            get { return _doneDescription; }
            set { SetProperty(ref _doneDescription, value); }
        }

        public int? StateId
        {
            get { return _stateId; }
            set { SetProperty(ref _stateId, value); }
        }

        public string ToDoDescription
        {
            get { return _toDoDescription; }
            set { SetProperty(ref _toDoDescription, value); }
        }

        /// <summary>
        /// The navigation and collection properties are plain virtual auto properties, so, unlike
        /// the scalar properties, their setters do not go through SetProperty.
        /// </summary>
        public virtual InterventionCheckList InterventionCheckList { get; set; }
        public virtual ObservableCollection<InterventionRow> InterventionRows { get; set; }
        public virtual Machine Machine { get; set; }
        public virtual MachineSection MachineSection { get; set; }
        public virtual ComboBoxItem StateIdComboBoxItem { get; set; }
    }
}
