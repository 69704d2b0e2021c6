/*
 * Defines a transport type with a code, a description, a copy count and copy descriptions, plus
 * IsFree and IsDefault flags. Each property stores into a private field through SetProperty from
 * BaseEntity, and Id, IsDeleted and the timestamps override base members. This type has no
 * navigation properties.
 */
namespace ERP.Database
{
    using System;
    
    public partial class TransportType : BaseEntity
    {

        private int _id;
        private string _code;
        private string _description;
        /// <summary>
        /// An int with no bounds applied in this class, so 0 or negative values are not rejected
        /// here.
        /// </summary>
        private int _copiesNumber;
        private bool _isDeleted;
        private System.DateTime _createdAt;
        private System.DateTime _updatedAt;
        /// <summary>
        /// The copy descriptions form one string, held apart from CopiesNumber. This class neither
        /// splits it nor checks it against the count.
        /// </summary>
        private string _copiesDescriptions;
        private bool _isFree;
        private bool _isDefault;
    
        public TransportType()
        {
            // All three flags start false through their setters, while CopiesNumber is left at the
            // int default of 0.
            IsDeleted = false;
            IsFree = false;
            IsDefault = false;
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

        public int CopiesNumber
        {
            get { return _copiesNumber; }
            set { SetProperty(ref _copiesNumber, value); }
        }

        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        public override System.DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        public override System.DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }

        public string CopiesDescriptions
        {
            get { return _copiesDescriptions; }
            set { SetProperty(ref _copiesDescriptions, value); }
        }

        public bool IsFree
        {
            get { return _isFree; }
            set { SetProperty(ref _isFree, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }
    }
}
