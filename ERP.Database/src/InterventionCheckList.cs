/*
 * Defines a checklist that interventions can reference, with a description, an optional type id
 * and its rows. The row collection is created in the constructor, so a new checklist never starts
 * with a null list.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// The checklist used by an intervention, with its rows.
    /// </summary>
    public class InterventionCheckList : BaseEntity
    {
        private string _description;
        /// <summary>
        /// TypeId is a raw nullable int with no enum or check in this class.
        /// </summary>
        private int? _typeId;

        public InterventionCheckList()
        {
            InterventionCheckListRows = new ObservableCollection<InterventionCheckListRow>();
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int? TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value); }
        }

        public virtual ObservableCollection<InterventionCheckListRow> InterventionCheckListRows { get; set; }
    }
}
