/*
 * Adds a decimal extension amount for one city to a parent transport cost, linked through
 * TransportCostId and the TransportCost navigation. TransportCost.TransportCostExtensions is typed
 * to hold these rows. Setters use SetProperty from BaseEntity, and the base Id, IsDeleted and
 * timestamps are overridden.
 */
namespace ERP.Database
{
    using System;
    
    public partial class TransportCostExtension : BaseEntity
    {

        private int _id;
        /// <summary>
        /// Not nullable here, unlike TransportArea.CityId, so every extension names a city.
        /// </summary>
        private int _cityId;
        private decimal _extension;
        private int _transportCostId;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
    
        public TransportCostExtension()
        {
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int CityId
        {
            get { return _cityId; }
            set { SetProperty(ref _cityId, value); }
        }

        public decimal Extension
        {
            get { return _extension; }
            set { SetProperty(ref _extension, value); }
        }

        public int TransportCostId
        {
            get { return _transportCostId; }
            set { SetProperty(ref _transportCostId, value); }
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

        public virtual TransportCost TransportCost { get; set; }
    
        /// <summary>
        /// Both navigations start null, since the constructor only resets IsDeleted.
        /// </summary>
        public virtual City City { get; set; }

    }
}
