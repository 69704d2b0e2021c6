/*
 * Describes a finishing entry by a code and a description, with the same deletion flag and
 * timestamps as the other entities; each setter goes through the inherited SetProperty helper.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class Finishing : BaseEntity
    {

        private int _id;
        private string _code;
        private string _description;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;


        /// <summary>
        /// Sets IsDeleted through the property, so a new Finishing starts as not deleted by way of
        /// SetProperty.
        /// </summary>
        public Finishing() => IsDeleted = false;

        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        /// <summary>
        /// No length, format or uniqueness rule is enforced here; Code may be null or empty.
        /// </summary>
        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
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
    }
}
