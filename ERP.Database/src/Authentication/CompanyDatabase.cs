using System;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// Links a company to one of its databases.
    /// </summary>
    public class CompanyDatabase : BaseEntity
    {
        private int _companyId;
        private int _databaseId;
        private bool _isDeleted;

        public int CompanyId
        {
            get { return _companyId; }
            set { SetProperty(ref _companyId, value); }
        }

        public int DatabaseId
        {
            get { return _databaseId; }
            set { SetProperty(ref _databaseId, value); }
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

        public virtual Company Company { get; set; }
        public virtual Database Database { get; set; }
    }
}
