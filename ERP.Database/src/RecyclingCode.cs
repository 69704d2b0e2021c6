/*
 * Entity for a recycling code: code, description, percentage, registration code and logo text,
 * plus the deletion flag and timestamps overridden from BaseEntity. Each property keeps its value
 * in a private field and writes it only through the inherited SetProperty, so whatever BaseEntity
 * does on a change applies to every field alike.
 */
using System;

namespace ERP.Database
{
    public class RecyclingCode : BaseEntity
    {
        /// <summary>
        /// IsDeleted is set through its property rather than through the field, so even the initial
        /// false passes through SetProperty.
        /// </summary>
        public RecyclingCode()
        {
            IsDeleted = false;
        }

        #region Genera - 0.1

        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private string _code;
        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        /// <summary>
        /// Being a decimal, the percentage keeps exact base-ten precision, and this setter applies
        /// no range check of its own.
        /// </summary>
        private decimal _percentage;
        public decimal Percentage
        {
            get { return _percentage; }
            set { SetProperty(ref _percentage, value); }
        }

        private string _registrationCode;
        public string RegistrationCode
        {
            get { return _registrationCode; }
            set { SetProperty(ref _registrationCode, value); }
        }

        private string _base64Logo;
        public string Base64Logo
        {
            get { return _base64Logo; }
            set { SetProperty(ref _base64Logo, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }
        #endregion
    }
}
