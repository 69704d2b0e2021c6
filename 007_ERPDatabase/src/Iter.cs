using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Iter : BaseEntity
    {
        private string _code;
        private string _description;
        private int? _typeId;
        private int? _iterTypeId;
        public Iter()
        {
            Activities = new ObservableCollection<Activity>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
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

        public int? IterTypeId
        {
            get { return _iterTypeId; }
            set { SetProperty(ref _iterTypeId, value, nameof(IterTypeId)); }
        }

        public virtual ObservableCollection<Activity> Activities { get; set; }
        public virtual IterType IterType { get; set; }
    }
}
