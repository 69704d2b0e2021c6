/*
 * Holds a pallet quality grade with a code, a description, a soft-delete flag and creation and
 * update times, each stored through the inherited SetProperty; PalletType refers to it through its
 * optional PalletTypeQualityId.
 */
namespace ERP.Database
{
    using System;

    public class PalletTypeQuality : BaseEntity
    {
        private int _id;
        private string _code;
        private string _description;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;

        // Constructor estándar
        public PalletTypeQuality()
        {
            // A new grade starts as not deleted; the flag is assigned through the property rather
            // than the field.
            IsDeleted = false;
        }

        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        /// <summary>
        /// Code and Description are plain strings and stay null until set.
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
