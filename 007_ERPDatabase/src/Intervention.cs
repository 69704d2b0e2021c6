using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Intervention : BaseEntity
    {
        private DateTime? _date;
        private TimeSpan _expectedTime;
        private int? _interventionCheckListId;
        private int? _machineId;
        private int? _machineSectionId;
        private TimeSpan _machineStopTime;
        private TimeSpan _realTime;
        private int? _supplierId;
        private string _title;
        private int? _userId;
        private string _doneDescription;
        private int? _stateId;
        private string _toDoDescription;

        public Intervention()
        {
            InterventionRows = new ObservableCollection<InterventionRow>();
        }

        public DateTime? Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value, nameof(Date)); }
        }

        public TimeSpan ExpectedTime
        {
            get { return _expectedTime; }
            set { SetProperty(ref _expectedTime, value, nameof(ExpectedTime)); }
        }

        public int? InterventionCheckListId
        {
            get { return _interventionCheckListId; }
            set { SetProperty(ref _interventionCheckListId, value, nameof(InterventionCheckListId)); }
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

        public TimeSpan MachineStopTime
        {
            get { return _machineStopTime; }
            set { SetProperty(ref _machineStopTime, value, nameof(MachineStopTime)); }
        }

        public TimeSpan RealTime
        {
            get { return _realTime; }
            set { SetProperty(ref _realTime, value, nameof(RealTime)); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value, nameof(Title)); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public string DoneDescription
        {
            get { return _doneDescription; }
            set { SetProperty(ref _doneDescription, value, nameof(DoneDescription)); }
        }

        public int? StateId
        {
            get { return _stateId; }
            set { SetProperty(ref _stateId, value, nameof(StateId)); }
        }

        public string ToDoDescription
        {
            get { return _toDoDescription; }
            set { SetProperty(ref _toDoDescription, value, nameof(ToDoDescription)); }
        }

        public virtual InterventionCheckList InterventionCheckList { get; set; }
        public virtual ObservableCollection<InterventionRow> InterventionRows { get; set; }
        public virtual Machine Machine { get; set; }
        public virtual MachineSection MachineSection { get; set; }
        public virtual ComboBoxItem StateIdComboBoxItem { get; set; }
    }
}
