using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Log : BaseEntity
    {
        private int? _applicationFunctionalityActionId;
        private int? _sessionId;
        private int? _tableApplicationFunctionalityId;

        public int? ApplicationFunctionalityActionId
        {
            get { return _applicationFunctionalityActionId; }
            set { SetProperty(ref _applicationFunctionalityActionId, value, nameof(ApplicationFunctionalityActionId)); }
        }

        public int? SessionId
        {
            get { return _sessionId; }
            set { SetProperty(ref _sessionId, value, nameof(SessionId)); }
        }

        public int? TableApplicationFunctionalityId
        {
            get { return _tableApplicationFunctionalityId; }
            set { SetProperty(ref _tableApplicationFunctionalityId, value, nameof(TableApplicationFunctionalityId)); }
        }

        public virtual ApplicationFunctionalityAction ApplicationFunctionalityAction { get; set; }
        public virtual Session Session { get; set; }
        public virtual TableApplicationFunctionality TableApplicationFunctionality { get; set; }
    }
}
