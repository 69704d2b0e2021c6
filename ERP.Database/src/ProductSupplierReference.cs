/*
 * Records the reference under which one supplier knows one product, joining a Product and a
 * Supplier through ProductId and SupplierId. The numeric keys and the navigation objects are
 * separate members, so setting one does not change the other in this class. Setters run through
 * the inherited SetProperty with the property name as a string.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ERP.Database
{
    public class ProductSupplierReference : BaseEntity
    {
        public ProductSupplierReference()
        {
            // Set through the property so the starting flag passes through SetProperty.
            IsDeleted = false;

        }


        #region Attributes
        private int _id;
        private int _productId;
        private int _supplierId;
        private string _reference;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        #endregion

        #region Properties
        public override int Id
        {
            get { return _id; }
            set { SetProperty<int>(ref _id, value, "Id"); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty<int>(ref _productId, value, "ProductId"); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty<int>(ref _supplierId, value, "SupplierId"); }
        }

        /// <summary>
        /// Reference is a free string with no null or format check here, and nothing in this class
        /// keeps one product and supplier pair to a single row.
        /// </summary>
        public string Reference
        {
            get { return _reference; }
            set { SetProperty<string>(ref _reference, value, "Reference"); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty<bool>(ref _isDeleted, value, "IsDeleted"); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty<DateTime>(ref _createdAt, value, "CreatedAt"); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty<DateTime>(ref _updatedAt, value, "UpdatedAt"); }
        }
        public virtual Product Product { get; set; }
        public virtual Supplier Supplier { get; set; }
        #endregion


    }
}
