/*
 * String error codes for catalog and agent failures, kept as constants so callers compare codes by
 * value. Not every code starts with "catalog_", so matching on that prefix would miss several of
 * them.
 */
namespace ERP.Core.Catalog;

public static class CatalogErrorCodes
{
    public const string SignatureInvalid = "catalog_signature_invalid";
    public const string KeyUnknown = "catalog_key_unknown";
    public const string QueryUnknown = "catalog_query_unknown";
    public const string ParamInvalid = "catalog_param_invalid";
    /// <summary>
    /// The catalog parser uses this same string for every format failure it raises.
    /// </summary>
    public const string FormatInvalid = "catalog_format_invalid";
    public const string FreeSqlDisabled = "free_sql_disabled";
    public const string CapabilityMissing = "agent_capability_missing";
    public const string KeyRestricted = "catalog_key_restricted";
    public const string NotAllowed = "catalog_not_allowed";
    public const string VersionTooOld = "catalog_version_too_old";
    public const string FirmNotAllowed = "firm_not_allowed";
    public const string AgentCatalogOnly = "agent_catalog_only";
}
