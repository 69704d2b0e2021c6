/*
 * Holds a brand record with a code and a description, plus the Id, IsDeleted, CreatedAt and
 * UpdatedAt members that BaseEntity declares and this class overrides. Every setter passes its
 * backing field by reference to the inherited SetProperty helper, so whatever that helper does on
 * a change applies to each property alike.
 */
using System;

namespace ERP.Database
{
    public class Brand : BaseEntity
    {
        private int _id;
        private string _code;
        private string _description;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        /// <summary>
        /// A new brand starts out not deleted. The value is assigned through the property, so it
        /// passes via SetProperty rather than being written to the field directly.
        /// </summary>
        public Brand()
        {
            IsDeleted = false;
        }

        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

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
