using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CarrierLocation : BaseEntity
    {
        private bool _canLoadTruck;
        private string _code;
        private string _description;
        private bool _mustApplySeal;
        private int _sequence;

        public bool CanLoadTruck
        {
            get { return _canLoadTruck; }
            set { SetProperty(ref _canLoadTruck, value, nameof(CanLoadTruck)); }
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

        public bool MustApplySeal
        {
            get { return _mustApplySeal; }
            set { SetProperty(ref _mustApplySeal, value, nameof(MustApplySeal)); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value, nameof(Sequence)); }
        }
    }
}
