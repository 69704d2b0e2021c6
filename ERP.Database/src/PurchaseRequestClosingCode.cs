/*
 * Defines a closing code for purchase requests as a Code and Description pair tagged with a
 * PurchaseRequestType. It also carries the BaseEntity id, deletion flag and timestamps. Every
 * field is written through SetProperty, and the class has no object properties.
 */
using System;

namespace ERP.Database
{
    public class PurchaseRequestClosingCode : BaseEntity
    {
        /// <summary>
        /// Starts every new code as not deleted; Code and Description stay null until assigned.
        /// </summary>
        public PurchaseRequestClosingCode()
        {
            IsDeleted = false;
        }

        private int _id;
        public override int Id
        {
            get { return this._id; }
            set { SetProperty(ref this._id, value); }
        }

        private string _code;
        public string Code
        {
            get { return this._code; }
            set { SetProperty(ref this._code, value); }
        }

        private string _description;
        public string Description
        {
            get { return this._description; }
            set { SetProperty(ref this._description, value); }
        }

        /// <summary>
        /// PurchaseRequest has a field of the same enum type and links to a code through
        /// PurchaseRequestClosingCodeId. Callers can use that to match codes to a request's type,
        /// but no such filtering happens here.
        /// </summary>
        private PurchaseRequestType _type;
        public PurchaseRequestType Type
        {
            get { return this._type; }
            set { SetProperty(ref this._type, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return this._isDeleted; }
            set { SetProperty(ref this._isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return this._createdAt; }
            set { SetProperty(ref this._createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return this._updatedAt; }
            set { SetProperty(ref this._updatedAt, value); }
        }
    }
}
