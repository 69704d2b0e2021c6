using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Authentication
{
    /// <summary>
    /// Ties a user to one record of a table in one database, with the companies it opens.
    /// </summary>
    public class AuthenticationEntity : BaseEntity
    {
        private int? _databaseId;
        private int? _tableId;
        private int? _tableRecordId;
        private int? _userId;
        private bool _isDeleted;

        public AuthenticationEntity()
        {
            CompanyAuthenticationEntities = new ObservableCollection<CompanyAuthenticationEntity>();
        }

        public int? DatabaseId
        {
            get { return _databaseId; }
            set { SetProperty(ref _databaseId, value); }
        }

        public int? TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value); }
        }

        public int? TableRecordId
        {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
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

        public virtual Database Database { get; set; }
        public virtual User User { get; set; }
        public virtual ObservableCollection<CompanyAuthenticationEntity> CompanyAuthenticationEntities { get; set; }
    }
}
