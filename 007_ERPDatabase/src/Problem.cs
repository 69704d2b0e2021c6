using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Problem : BaseEntity
    {
        private DateTime _date;
        private string _description;
        private int? _fatherProblemId;
        private int? _interventionId;
        private int? _machineId;
        private int? _machineSectionId;
        private int _priorityId;
        private string _priorityIdComboBoxItem;
        private int? _solutionId;
        private int _stateId;
        private string _title;
        private int? _userId;

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value, nameof(Date)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int? FatherProblemId
        {
            get { return _fatherProblemId; }
            set { SetProperty(ref _fatherProblemId, value, nameof(FatherProblemId)); }
        }

        public int? InterventionId
        {
            get { return _interventionId; }
            set { SetProperty(ref _interventionId, value, nameof(InterventionId)); }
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

        public int PriorityId
        {
            get { return _priorityId; }
            set { SetProperty(ref _priorityId, value, nameof(PriorityId)); }
        }

        public string PriorityIdComboBoxItem
        {
            get { return _priorityIdComboBoxItem; }
            set { SetProperty(ref _priorityIdComboBoxItem, value, nameof(PriorityIdComboBoxItem)); }
        }

        public int? SolutionId
        {
            get { return _solutionId; }
            set { SetProperty(ref _solutionId, value, nameof(SolutionId)); }
        }

        public int StateId
        {
            get { return _stateId; }
            set { SetProperty(ref _stateId, value, nameof(StateId)); }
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

        public virtual Problem FatherProblem { get; set; }
        public virtual Intervention Intervention { get; set; }
        public virtual Machine Machine { get; set; }
        public virtual MachineSection MachineSection { get; set; }
        public virtual Solution Solution { get; set; }
        public virtual ComboBoxItem StateIdComboBoxItem { get; set; }
    }
}
