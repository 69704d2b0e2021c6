using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ApplicationFunctionalityAction : BaseEntity
    {
        private int? _applicationFunctionalityId;

        public int? ApplicationFunctionalityId
        {
            get { return _applicationFunctionalityId; }
            set { SetProperty(ref _applicationFunctionalityId, value, nameof(ApplicationFunctionalityId)); }
        }

        public virtual ApplicationFunctionality ApplicationFunctionality { get; set; }
    }
}
