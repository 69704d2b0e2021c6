using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AniloxType : BaseEntity
    {
        private string _code;
        private string _description;
        private decimal _nominalValue;
        private decimal _realValue;

        public AniloxType()
        {
            AniloxTypeMachines = new ObservableCollection<AniloxTypeMachine>();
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

        public decimal NominalValue
        {
            get { return _nominalValue; }
            set { SetProperty(ref _nominalValue, value, nameof(NominalValue)); }
        }

        public decimal RealValue
        {
            get { return _realValue; }
            set { SetProperty(ref _realValue, value, nameof(RealValue)); }
        }

        public virtual ObservableCollection<AniloxTypeMachine> AniloxTypeMachines { get; set; }
    }
}
