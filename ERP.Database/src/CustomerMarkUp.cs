/*
 * Holds markup percentages, in four bands A to D, for one customer. A row may be narrowed by a
 * product category and a quantity. Rows form a tree: FatherCustomerMarkUpId and
 * FatherCustomerMarkUp point to a parent row, and ChildrenCustomerMarkUps holds the rows under it.
 * Every scalar setter goes through the inherited SetProperty.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class CustomerMarkUp : BaseEntity
    {
        private int _id;
        private int _customerId;
        private int? _fatherCustomerMarkUpId;
        private int? _productCategoryId;
        private decimal? _quantity;
        private decimal _markUpPercentageA;
        private decimal _markUpPercentageB;
        private decimal _markUpPercentageC;
        private decimal _markUpPercentageD;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// The children collection is created here, so code can add child rows or enumerate them
        /// straight after construction without a null check.
        /// </summary>
        public CustomerMarkUp()
        {
            IsDeleted = false;
            ChildrenCustomerMarkUps = new ObservableCollection<CustomerMarkUp>();
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        /// <summary>
        /// This id is nullable, so a row with no value here has no parent and sits at the top of
        /// its tree.
        /// </summary>
        public int? FatherCustomerMarkUpId
        {
            get { return _fatherCustomerMarkUpId; }
            set { SetProperty(ref _fatherCustomerMarkUpId, value); }
        }

        /// <summary>
        /// This id is nullable, so a row can be left without a product category.
        /// </summary>
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        /// <summary>
        /// This quantity is nullable, so a missing quantity is kept distinct from a quantity of 0.
        /// </summary>
        public decimal? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        /// <summary>
        /// The four percentages are plain decimals with no range check, so 0, negative values and
        /// values above 100 are all stored unchanged.
        /// </summary>
        public decimal MarkUpPercentageA
        {
            get { return _markUpPercentageA; }
            set { SetProperty(ref _markUpPercentageA, value); }
        }

        public decimal MarkUpPercentageB
        {
            get { return _markUpPercentageB; }
            set { SetProperty(ref _markUpPercentageB, value); }
        }

        public decimal MarkUpPercentageC
        {
            get { return _markUpPercentageC; }
            set { SetProperty(ref _markUpPercentageC, value); }
        }

        public decimal MarkUpPercentageD
        {
            get { return _markUpPercentageD; }
            set { SetProperty(ref _markUpPercentageD, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public virtual ProductCategory ProductCategory { get; set; }
        /// <summary>
        /// ObservableCollection raises collection-changed events on Add and Remove. The setter is
        /// public, so a caller can swap the whole collection for another instance or for null.
        /// </summary>
        public virtual ObservableCollection<CustomerMarkUp> ChildrenCustomerMarkUps { get; set; }
        public virtual CustomerMarkUp FatherCustomerMarkUp { get; set; }
        public virtual Customer Customer { get; set; }
    }
}
