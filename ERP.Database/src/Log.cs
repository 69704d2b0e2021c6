/*
 * Records one logged action: which functionality action was performed, in which session, and on
 * which table functionality. Each is an optional id with a matching navigation property.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A logged action of a session on a part of the program.
    /// </summary>
    public class Log : BaseEntity
    {
        /// <summary>
        /// All three ids are nullable, so a log entry can leave out any of them. The navigation
        /// properties below are set separately, and this class does not keep them in step.
        /// </summary>
        private int? _applicationFunctionalityActionId;
        private int? _sessionId;
        private int? _tableApplicationFunctionalityId;

        public int? ApplicationFunctionalityActionId
        {
            get { return _applicationFunctionalityActionId; }
            set { SetProperty(ref _applicationFunctionalityActionId, value); }
        }

        public int? SessionId
        {
            get { return _sessionId; }
            set { SetProperty(ref _sessionId, value); }
        }

        public int? TableApplicationFunctionalityId
        {
            get { return _tableApplicationFunctionalityId; }
            set { SetProperty(ref _tableApplicationFunctionalityId, value); }
        }

        public virtual ApplicationFunctionalityAction ApplicationFunctionalityAction { get; set; }
        public virtual Session Session { get; set; }
        public virtual TableApplicationFunctionality TableApplicationFunctionality { get; set; }
    }
}
