/*
 * Holds one problem record as plain data. Each scalar property keeps its value in a private field,
 * and every setter passes that field by reference to SetProperty from BaseEntity, so anything that
 * happens on assignment happens there. Optional links (father problem, intervention, machine,
 * machine section, solution, user) are nullable ids, while priority and state are plain ints. Each
 * virtual reference property sits beside its id, and nothing in this class keeps the two in step.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A problem on a machine or machine section: title, state, priority, and its intervention and solution.
    /// </summary>
    public class Problem : BaseEntity
    {
        /// <summary>
        /// A full DateTime that is not nullable, so a new Problem reads DateTime.MinValue here
        /// until Date is assigned.
        /// </summary>
        private DateTime _date;
        private string _description;
        /// <summary>
        /// Refers to another record of this same type, matching the FatherProblem reference, so
        /// problems can form a chain; null marks a problem with no father.
        /// </summary>
        private int? _fatherProblemId;
        private int? _interventionId;
        /// <summary>
        /// Machine and machine section are separate nullable ids. Either, both or neither may be
        /// set, and this class requires none of them.
        /// </summary>
        private int? _machineId;
        private int? _machineSectionId;
        /// <summary>
        /// Not nullable, so an unset priority reads 0 rather than null. The PriorityIdComboBoxItem
        /// string is stored on its own and is never derived from this id here.
        /// </summary>
        private int _priorityId;
        private string _priorityIdComboBoxItem;
        private int? _solutionId;
        /// <summary>
        /// Also reads 0 until set. Its related item is reached through the StateIdComboBoxItem
        /// reference rather than through a string field.
        /// </summary>
        private int _stateId;
        private string _title;
        /// <summary>
        /// UserId has no matching reference property, so the user can be reached only through this
        /// id.
        /// </summary>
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

        public int? FatherProblemId
        {
            get { return _fatherProblemId; }
            set { SetProperty(ref _fatherProblemId, value); }
        }

        public int? InterventionId
        {
            get { return _interventionId; }
            set { SetProperty(ref _interventionId, value); }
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

        public int PriorityId
        {
            get { return _priorityId; }
            set { SetProperty(ref _priorityId, value); }
        }

        public string PriorityIdComboBoxItem
        {
            get { return _priorityIdComboBoxItem; }
            set { SetProperty(ref _priorityIdComboBoxItem, value); }
        }

        public int? SolutionId
        {
            get { return _solutionId; }
            set { SetProperty(ref _solutionId, value); }
        }

        public int StateId
        {
            get { return _stateId; }
            set { SetProperty(ref _stateId, value); }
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

        /// <summary>
        /// These are virtual, so a derived type can override them. Each may be null even when its
        /// id holds a value, because this class never loads or assigns them.
        /// </summary>
        public virtual Problem FatherProblem { get; set; }
        public virtual Intervention Intervention { get; set; }
        public virtual Machine Machine { get; set; }
        public virtual MachineSection MachineSection { get; set; }
        public virtual Solution Solution { get; set; }
        public virtual ComboBoxItem StateIdComboBoxItem { get; set; }
    }
}
