/*
 * Entity linking one cron job to one user by their integer ids, with a CronJob navigation
 * reference beside the raw CronJobId. Each property stores into its own private field through the
 * base class's SetProperty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class CronJobUser : BaseEntity
    {
        private int _id;
        private int _cronJobId;
        private int _userId;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// [Key] maps Id as the primary key, while the override keeps the base class's Id contract.
        /// </summary>
        [Key]
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public int CronJobId
        {
            get => _cronJobId;
            set => SetProperty(ref _cronJobId, value);
        }

        public int UserId
        {
            get => _userId;
            set => SetProperty(ref _userId, value);
        }

        public override bool IsDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value);
        }

        public override DateTime CreatedAt
        {
            get => _createdAt;
            set => SetProperty(ref _createdAt, value);
        }

        public override DateTime UpdatedAt
        {
            get => _updatedAt;
            set => SetProperty(ref _updatedAt, value);
        }

        // Navigation properties
        public virtual CronJob CronJob { get; set; }

        /// <summary>
        /// IsDeleted is set through its property rather than the field, so even the starting false
        /// passes through SetProperty.
        /// </summary>
        public CronJobUser()
        {
            IsDeleted = false;
        }
    }
}
