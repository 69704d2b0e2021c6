/*
 * Defines a purchase validation rule as a node in a tree. FatherPurchaseValidationRuleId and
 * FatherPurchaseValidationRule point to a parent rule, and ChildrenPurchaseValidationRules holds
 * the child rules. Each rule carries a decimal Limit and optional user, role, product category,
 * product group and cost center ids. Only the category, group, cost center and parent have object
 * properties. The class does not evaluate a rule or walk the tree itself.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class PurchaseValidationRule : BaseEntity
    {
        /// <summary>
        /// Creates the children collection up front, so a new rule has an empty collection rather
        /// than null. Callers can add children straight away without checking for null.
        /// </summary>
        public PurchaseValidationRule()
        {
            IsDeleted = false;
            ChildrenPurchaseValidationRules = new ObservableCollection<PurchaseValidationRule>();
        }

        private int _id;
        public override int Id
        {
            get { return this._id; }
            set { SetProperty(ref this._id, value); }
        }

        /// <summary>
        /// Null means the rule has no parent, which makes it a root of the tree.
        /// </summary>
        private int? _fatherPurchaseValidationRuleId;
        public int? FatherPurchaseValidationRuleId
        {
            get { return this._fatherPurchaseValidationRuleId; }
            set { SetProperty(ref this._fatherPurchaseValidationRuleId, value); }
        }

        /// <summary>
        /// UserId and RoleId have no object properties, and nothing here requires either of them,
        /// or both, to be set.
        /// </summary>
        private int? _userId;
        public int? UserId
        {
            get { return this._userId; }
            set { SetProperty(ref this._userId, value); }
        }

        private int? _roleId;
        public int? RoleId
        {
            get { return this._roleId; }
            set { SetProperty(ref this._roleId, value); }
        }

        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get { return this._productCategoryId; }
            set { SetProperty(ref this._productCategoryId, value); }
        }

        private int? _costCenterId;
        public int? CostCenterId
        {
            get { return this._costCenterId; }
            set { SetProperty(ref this._costCenterId, value); }
        }

        /// <summary>
        /// Non-nullable, so a rule that never has its limit assigned holds zero. How the limit is
        /// compared against a request is not decided in this class.
        /// </summary>
        private decimal _limit;
        public decimal Limit
        {
            get { return this._limit; }
            set { SetProperty(ref this._limit, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return this._isDeleted; }
            set { SetProperty(ref this._isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return this._createdAt; }
            set { SetProperty(ref this._createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return this._updatedAt; }
            set { SetProperty(ref this._updatedAt, value); }
        }

        /// <summary>
        /// Declared after the timestamps but used like the other optional filters. It pairs with
        /// the ProductGroup object property.
        /// </summary>
        private int? _productGroupId;
        public int? ProductGroupId
        {
            get { return this._productGroupId; }
            set { SetProperty(ref this._productGroupId, value); }
        }

        public virtual ProductCategory ProductCategory { get; set; }
        public virtual CostCenter CostCenter { get; set; }
        /// <summary>
        /// The parent link and the children collection are separate properties. Adding a rule to
        /// this collection does not set that rule's FatherPurchaseValidationRule or
        /// FatherPurchaseValidationRuleId here, and setting the parent does not add the rule to the
        /// parent's collection.
        /// </summary>
        public virtual ObservableCollection<PurchaseValidationRule> ChildrenPurchaseValidationRules { get; set; }
        public virtual PurchaseValidationRule FatherPurchaseValidationRule { get; set; }       
        public virtual ProductGroup ProductGroup { get; set; }
    }
}
