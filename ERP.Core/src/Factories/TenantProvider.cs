using ERP.DAL.Core.Abstractions;
using ERP.DAL.Extensions;

namespace ERP.Core.Factories
{
    public class TenantProvider : ITenantProvider
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public TenantProvider(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        public int TenantId { get; set; }
        public int UserLicenseID { get; set; }
        public int UserModuleID { get; set; }
        public string UserModuleIdentificationNumber { get; set; }

        /// <summary>
        /// Returns the alternative connection string for one call only, then falls back to the
        /// current connection string.
        /// </summary>
        public String GetConnectionString()
        {
            String cs = _connectionStringProvider.CurrentConnectionString;
            if(String.IsNullOrEmpty(_connectionStringProvider.AlternativeConnectionString) == false) //If there is an alternative connection string, we use it
            {
                cs = _connectionStringProvider.AlternativeConnectionString;
                // Clearing it here means a later call does not pick up a leftover alternative
                // value.
                _connectionStringProvider.AlternativeConnectionString = null; //we must put it back to null in order to prevent mistakes.
            }
            return cs;
        }
    }
}
