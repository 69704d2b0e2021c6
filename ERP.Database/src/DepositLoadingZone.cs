/*
 * Defines DepositLoadingZone, a coded and described record that belongs to exactly one Deposit
 * through DepositId. It uses the same field-plus-SetProperty pattern as the other entities, and it
 * adds a virtual navigation back to its deposit.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace ERP.Database
{
    public class DepositLoadingZone : BaseEntity
    {
        private int _id;
        private string _code;
        private string _description;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private int _depositId;

        /// <summary>
        /// Only IsDeleted is given a value here; Code and Description stay null until they are set.
        /// </summary>
        public DepositLoadingZone()
        {
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value, nameof(Id)); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value, nameof(IsDeleted)); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value, nameof(CreatedAt)); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value, nameof(UpdatedAt)); }
        }

        /// <summary>
        /// Non-nullable, so every zone must reference a deposit; an unsaved zone holds 0 until
        /// DepositId or the Deposit navigation is set.
        /// </summary>
        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value, nameof(DepositId)); }
        }

        /// <summary>
        /// This navigation is the reverse side of Deposit.DepositLoadingZones.
        /// </summary>
        public virtual Deposit Deposit { get; set; }
    }
}
