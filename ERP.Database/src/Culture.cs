/*
 * Entity holding a culture's code and description. Every property, including the overridden Id,
 * IsDeleted and timestamps, stores into a private field through the base class's SetProperty.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database
{
    public class Culture : BaseEntity
    {
        private int _id;
        private string _description;
        private string _code;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// [Key] maps Id as the primary key for the data-annotation mapping.
        /// </summary>
        [Key]
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }
        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value);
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

        /// <summary>
        /// A new instance starts with IsDeleted false, assigned through the property so the value
        /// goes through SetProperty like any later change.
        /// </summary>
        public Culture()
        {
            IsDeleted = false;
        }
    }
}
