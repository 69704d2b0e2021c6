/*
 * Describes a transport area with a code, a description, a lead time and an optional city. Every
 * setter passes its field through SetProperty inherited from BaseEntity, and Id, IsDeleted and the
 * two timestamps override base members.
 */
namespace ERP.Database
{
    using System;
    
    public partial class TransportArea : BaseEntity
    {

        private int _id;
        private string _code;
        private string _description;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
        private int _leadTime;
        /// <summary>
        /// Nullable, so an area can be saved with no city attached, and the City navigation then
        /// has no key to follow.
        /// </summary>
        private Nullable<int> _cityId;
    
        public TransportArea()
        {
            IsDeleted = false;
            // LeadTime starts at 0 so a new area has a defined value before one is entered; this
            // class sets no unit for it.
            LeadTime = 0;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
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

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override System.DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override System.DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public int LeadTime
        {
            get { return _leadTime; }
            set { SetProperty(ref _leadTime, value); }
        }

        public Nullable<int> CityId
        {
            get { return _cityId; }
            set { SetProperty(ref _cityId, value); }
        }

        public virtual City City { get; set; }
    }
}
