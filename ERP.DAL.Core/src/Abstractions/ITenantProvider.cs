/*
 * Declares settable tenant, license and module identifiers, and a method that returns a connection
 * string.
 */
namespace ERP.DAL.Core.Abstractions;

public interface ITenantProvider
{
    int TenantId { get; set; }
    int UserLicenseID { get; set; }
    int UserModuleID { get; set; }
    string UserModuleIdentificationNumber { get; set; }
    string GetConnectionString();
}
