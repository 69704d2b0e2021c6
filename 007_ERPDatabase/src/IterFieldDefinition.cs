using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class IterFieldDefinition : BaseEntity
    {
        private int _iterId;

        public int IterId
        {
            get { return _iterId; }
            set { SetProperty(ref _iterId, value, nameof(IterId)); }
        }
    }
}
