using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class UserTableFieldApplicationFunctionality : BaseEntity
    {
        private int _sortIndex;
        private int _tableFieldApplicationFunctionalityId;
        private string _tableFieldName;
        private int? _userId;

        public int SortIndex
        {
            get { return _sortIndex; }
            set { SetProperty(ref _sortIndex, value, nameof(SortIndex)); }
        }

        public int TableFieldApplicationFunctionalityId
        {
            get { return _tableFieldApplicationFunctionalityId; }
            set { SetProperty(ref _tableFieldApplicationFunctionalityId, value, nameof(TableFieldApplicationFunctionalityId)); }
        }

        public string TableFieldName
        {
            get { return _tableFieldName; }
            set { SetProperty(ref _tableFieldName, value, nameof(TableFieldName)); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public virtual TableFieldApplicationFunctionality TableFieldApplicationFunctionality { get; set; }
    }
}
