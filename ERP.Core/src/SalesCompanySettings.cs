using Fennetix.Common.Data.Core.Repositories;
using System.Collections.Generic;

namespace ERP.Core
{
    /// <summary>
    /// Company-level sales settings, loaded with the other groups when a document builder starts.
    /// The builders read none of its settings yet, so the group holds none.
    /// </summary>
    public class SalesCompanySettings : CompanySettingsGroup
    {
        public SalesCompanySettings(IUnitOfWork uow, Dictionary<string, string> serializedCurrentValues = null, bool deferredLoad = false)
            : base(uow, serializedCurrentValues, deferredLoad)
        {
            LoadAllSettings();
        }
    }
}
