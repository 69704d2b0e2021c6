/*
 * Holds a business unit record with an internal code, an external code and a description,
 * alongside the Id, IsDeleted, CreatedAt and UpdatedAt members overridden from BaseEntity. Each
 * property stores into its own private field by handing that field by reference to the inherited
 * SetProperty helper.
 */
using System;

namespace ERP.Database
{
    public class BusinessUnit : BaseEntity
    {
        private int _id;
        private string _code;
        private string _externalCode;
        private string _description;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        
        public BusinessUnit()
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

        /// <summary>
        /// This is kept separate from Code, so a unit carries two independent identifiers. Neither
        /// one is checked, constrained or required here, and either may stay null.
        /// </summary>
        public string ExternalCode
        {
            get => _externalCode;
            set => SetProperty(ref _externalCode, value);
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
