/*
 * Links one machine catalog to one flute through MachineCatalogId and FluteId, and owns the cost
 * lines recorded for that pairing. Scalars are written through the inherited SetProperty. Each
 * FluteMachineCatalogCost points back here through FluteMachineCatalogId.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class FluteMachineCatalog : BaseEntity
    {
        /// <summary>
        /// Cost lines start as an empty ObservableCollection, so a new pairing has no costs until
        /// some are added.
        /// </summary>
        public FluteMachineCatalog()
        {
            IsDeleted = false;
            FluteMachineCatalogCosts = new ObservableCollection<FluteMachineCatalogCost>();
        }

        #region Properties
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int _machineCatalogId;
        public int MachineCatalogId
        {
            get { return _machineCatalogId; }
            set { SetProperty(ref _machineCatalogId, value); }
        }

        /// <summary>
        /// Nothing in this class stops two entries from holding the same MachineCatalogId and
        /// FluteId.
        /// </summary>
        private int _fluteId;
        public int FluteId
        {
            get { return _fluteId; }
            set { SetProperty(ref _fluteId, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }
        #endregion
        #region Navigation Properties

        public virtual FluteDefinition FluteDefinition { get; set; }
        public virtual ObservableCollection<FluteMachineCatalogCost> FluteMachineCatalogCosts { get; set; }
        public virtual MachineCatalog MachineCatalog { get; set; }

        #endregion
    }
}
