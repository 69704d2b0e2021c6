/*
 * Defines a customer status with a code, a description and an IsActive flag that is separate from
 * IsDeleted. Its properties write their fields through the inherited SetProperty.
 */
using System;

namespace ERP.Database
{
    public class CustomerStatus : BaseEntity
    {
        private int _id;
        private string _code;
        private string _description;
        private bool _isActive;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// IsActive is set to true, against the bool default of false, so a new status is active
        /// until it is switched off. IsDeleted starts false.
        /// </summary>
        public CustomerStatus()
        {
            IsActive = true;
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        /// <summary>
        /// Code and Description are strings with no initializer, so both are null until set.
        /// </summary>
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

        /// <summary>
        /// This flag is independent of IsDeleted, so a status can be inactive without being
        /// deleted.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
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
    }
}
