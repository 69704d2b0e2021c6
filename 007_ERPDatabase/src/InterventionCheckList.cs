using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class InterventionCheckList : BaseEntity
    {
        private string _description;
        private int? _typeId;

        public InterventionCheckList()
        {
            InterventionCheckListRows = new ObservableCollection<InterventionCheckListRow>();
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int? TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value, nameof(TypeId)); }
        }

        public virtual ObservableCollection<InterventionCheckListRow> InterventionCheckListRows { get; set; }
    }
}
