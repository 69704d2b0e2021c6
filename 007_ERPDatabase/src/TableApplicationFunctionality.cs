using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class TableApplicationFunctionality : BaseEntity
    {
        private int? _applicationFunctionalityId;
        private int? _tableId;
        private string _userControlFullName;

        public int? ApplicationFunctionalityId
        {
            get { return _applicationFunctionalityId; }
            set { SetProperty(ref _applicationFunctionalityId, value, nameof(ApplicationFunctionalityId)); }
        }

        public int? TableId
        {
            get { return _tableId; }
            set { SetProperty(ref _tableId, value, nameof(TableId)); }
        }

        public string UserControlFullName
        {
            get { return _userControlFullName; }
            set { SetProperty(ref _userControlFullName, value, nameof(UserControlFullName)); }
        }

        public virtual ApplicationFunctionality ApplicationFunctionality { get; set; }
        public virtual Table Table { get; set; }
    }
}
