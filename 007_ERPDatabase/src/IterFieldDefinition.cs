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
        private string _group;
        private string _page;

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
        public string Group
        {
            get { return _group; }
            set { SetProperty(ref _group, value, nameof(Group)); }
        }

        public string Page
        {
            get { return _page; }
            set { SetProperty(ref _page, value, nameof(Page)); }
        }

    }
}
