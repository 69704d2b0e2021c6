using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class IterFieldDefinition : BaseEntity
    {
        private int _iterId;
        private int _sequence;

        public int IterId
        {
            get { return _iterId; }
            set { SetProperty(ref _iterId, value, nameof(IterId)); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value, nameof(Sequence)); }
        }
    }
}
