/*
 * Carries the session context the data layer reads: the primary and transaction enterprise IDs,
 * the current user's name, role, IDs and owner or administrator flags, the app version, a local
 * POS flag, the allowed data areas and the current period.
 */
using System;
using System.Collections.Generic;

namespace ERP.DAL.Core
{
    public class ConfigAppDataAccess
    {

        public virtual int PrimaryEnterpriseID { get; set; }

        public virtual int CurrentTransactionEnterpriseID { get; set; }

        /// <summary>
        /// Computed at each read, so it always matches CurrentTransactionEnterpriseID.
        /// </summary>
        public string CurrentTransactionStrEnterpriseID { get { return CurrentTransactionEnterpriseID.ToString(); } }
        public string CurrentUser { get; set; }
        
        public string CurrentUserRole { get; set; }

        public int? CurrentUserID { get; set; }

        public int? CurrentUserRoleID { get; set; }

        public bool CurrentUserIsDbOwner { get; set; }

        public bool CurrentUserIsAdministrator { get; set; }
        
        public string CurrentAppVersion { get; set; }

        public bool IsLocalPOS { get; set; }

        public List<int> AllowedDataAreasForCurrentUser { get; set; } = new List<int>();

        public DateTime? CurrentPeriod { get; set; }
    }
}
