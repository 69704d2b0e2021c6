/*
 * Holds a carriage type with a code, a description and two flags, IsDefault and IsExWorks,
 * together with the base-entity Id, soft-delete flag and timestamps. All writes go through the
 * inherited SetProperty helper, with the backing field passed by reference.
 */
using System;

namespace ERP.Database
{
    public class CarriageType : BaseEntity
    {
        private int _id;
        private string _code;
        private string _description;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        private bool _isDefault;
        private bool _isExWorks;

        /// <summary>
        /// All three flags start false and are set through their properties, so each value passes
        /// via SetProperty. Nothing here stops more than one instance from having IsDefault set to
        /// true.
        /// </summary>
        public CarriageType()
        {
            IsDeleted = false;
            IsDefault = false;
            IsExWorks = false;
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

        public bool IsDefault
        {
            get => _isDefault;
            set => SetProperty(ref _isDefault, value);
        }

        /// <summary>
        /// This flag is independent of IsDefault, so both may be true at once on the same instance.
        /// </summary>
        public bool IsExWorks
        {
            get => _isExWorks;
            set => SetProperty(ref _isExWorks, value);
        }
    }
}
