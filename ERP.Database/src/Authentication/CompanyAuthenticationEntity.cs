using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// Gives a signed-in entity access to a company, one of them marked as default.
    /// </summary>
    public class CompanyAuthenticationEntity : BaseEntity
    {
        private int _authenticationEntityId;
        private int _companyId;
        private bool _isDefault;
        private bool _isDeleted;

        public int AuthenticationEntityId
        {
            get { return _authenticationEntityId; }
            set { SetProperty(ref _authenticationEntityId, value); }
        }

        public int CompanyId
        {
            get { return _companyId; }
            set { SetProperty(ref _companyId, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        public bool isDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        /// <summary>
        /// The same deleted flag under the base entity's name; queries name it isDeleted.
        /// </summary>
        public override bool IsDeleted { get => isDeleted; set => isDeleted = value; }

        public virtual AuthenticationEntity AuthenticationEntity { get; set; }
        public virtual Company Company { get; set; }
    }
}
