using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ApplicationFunctionalityAction : BaseEntity
    {
        private int? _applicationFunctionalityId;
        private string _nameResourceKey;

        public int? ApplicationFunctionalityId
        {
            get { return _applicationFunctionalityId; }
            set { SetProperty(ref _applicationFunctionalityId, value, nameof(ApplicationFunctionalityId)); }
        }

        public string NameResourceKey
        {
            get { return _nameResourceKey; }
            set { SetProperty(ref _nameResourceKey, value, nameof(NameResourceKey)); }
        }

        public virtual ApplicationFunctionality ApplicationFunctionality { get; set; }
    }
}
