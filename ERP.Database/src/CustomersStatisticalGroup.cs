/*
 * Defines customer statistical groups, each with a code and a description, arranged as a tree.
 * FatherCustomerStatisticalGroupId and FatherCustomersStatisticalGroup point to the parent group,
 * and ChildrenCustomersStatisticalGroups holds the groups beneath it. Every scalar setter goes
 * through the inherited SetProperty.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class CustomersStatisticalGroup : BaseEntity
    {
        private int _id;
        private string _code;
        private string _description;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private int? _fatherCustomerStatisticalGroupId;

        /// <summary>
        /// The children collection is created here so it can be used at once, without a null check.
        /// </summary>
        public CustomersStatisticalGroup()
        {
            IsDeleted = false;
            ChildrenCustomersStatisticalGroups = new ObservableCollection<CustomersStatisticalGroup>();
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

        /// <summary>
        /// This is nullable, so a group with no value here has no parent and is a root of the tree.
        /// </summary>
        public int? FatherCustomerStatisticalGroupId
        {
            get { return _fatherCustomerStatisticalGroupId; }
            set { SetProperty(ref _fatherCustomerStatisticalGroupId, value); }
        }

        /// <summary>
        /// ObservableCollection raises collection-changed events on Add and Remove. The setter is
        /// public, so the whole collection can be replaced.
        /// </summary>
        public virtual ObservableCollection<CustomersStatisticalGroup> ChildrenCustomersStatisticalGroups { get; set; }
        public virtual CustomersStatisticalGroup FatherCustomersStatisticalGroup { get; set; }
    }
}
