/*
 * Enums describing ERP schema fields: where a field definition came from, what kind of value it
 * holds, and the features a provider can report through Supports.
 */
namespace ERP.Core.Models;

public enum ErpFieldOrigin
{
    Unknown = 0,
    DynamicLogoSchema = 1,
    DefnFld = 2,
    Static = 3
}

public enum ErpFieldKind
{
    Unknown = 0,
    String = 1,
    Int = 2,
    Long = 3,
    Decimal = 4,
    Double = 5,
    Boolean = 6,
    Date = 7,
    DateTime = 8,
    Time = 9,
    Reference = 10,
    Collection = 11,
    Enum = 12,
    Binary = 13
}

/// <summary>
/// Features are grouped by hundreds: entity CRUD in 100s, SQL in 200s, raw passthrough in 300s,
/// schema in 400s, and streaming at 500.
/// </summary>
public enum ErpFeature
{
    Unknown = 0,
    ItemCrud = 100,
    ArpCrud = 101,
    SalesInvoiceCrud = 102,
    PurchInvoiceCrud = 103,
    ArapVoucherCrud = 104,
    SalesOrderCrud = 105,
    PurchOrderCrud = 106,
    GlAccountCrud = 107,
    GlVoucherCrud = 108,
    SqlRead = 200,
    SqlWrite = 201,
    RawPassthrough = 300,
    SchemaDiscovery = 400,
    DefnFldsSupport = 401,
    StreamingResults = 500
}
