/*
 * Places one field of an iter on a page and in a group. IterId names the iter, and a sequence
 * number gives the field's order.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A field of an iter, with its group, page and order.
    /// </summary>
    public class IterFieldDefinition : BaseEntity
    {
        private int _iterId;
        /// <summary>
        /// Sequence is a plain int with no uniqueness check, so two fields on the same page or in
        /// the same group can share a position.
        /// </summary>
        private int _sequence;
        private string _group;
        private string _page;

        public int IterId
        {
            get { return _iterId; }
            set { SetProperty(ref _iterId, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }
        public string Group
        {
            get { return _group; }
            set { SetProperty(ref _group, value); }
        }

        public string Page
        {
            get { return _page; }
            set { SetProperty(ref _page, value); }
        }

    }
}
