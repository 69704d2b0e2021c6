using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class TableFieldApplicationFunctionality : BaseEntity
    {
        private int? _applicationFunctionalityId;
        private string _group;
        private int _tableFieldId;

        public int? ApplicationFunctionalityId
        {
            get { return _applicationFunctionalityId; }
            set { SetProperty(ref _applicationFunctionalityId, value, nameof(ApplicationFunctionalityId)); }
        }

        public string Group
        {
            get { return _group; }
            set { SetProperty(ref _group, value, nameof(Group)); }
        }

        public int TableFieldId
        {
            get { return _tableFieldId; }
            set { SetProperty(ref _tableFieldId, value, nameof(TableFieldId)); }
        }

        public virtual ApplicationFunctionality ApplicationFunctionality { get; set; }
        public virtual TableField TableField { get; set; }
    }
}
