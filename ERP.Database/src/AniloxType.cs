/*
 * Entity for an anilox roll type holding two decimal values, plus an observable collection of
 * per-machine rows. Its properties set through the base class's SetProperty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// An anilox roll type with its nominal and real values and the machines that use it.
    /// </summary>
    public class AniloxType : BaseEntity
    {
        private string _code;
        private string _description;
        private decimal _nominalValue;
        private decimal _realValue;

        /// <summary>
        /// The machine collection starts empty rather than null.
        /// </summary>
        public AniloxType()
        {
            AniloxTypeMachines = new ObservableCollection<AniloxTypeMachine>();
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

        /// <summary>
        /// NominalValue and RealValue are stored independently; nothing here derives one from the
        /// other.
        /// </summary>
        public decimal NominalValue
        {
            get { return _nominalValue; }
            set { SetProperty(ref _nominalValue, value); }
        }

        public decimal RealValue
        {
            get { return _realValue; }
            set { SetProperty(ref _realValue, value); }
        }

        public virtual ObservableCollection<AniloxTypeMachine> AniloxTypeMachines { get; set; }
    }
}
