namespace ERP.Core.Models.Entities;

/// <summary>
/// The query of a session's current account vouchers (IErpSession.QueryArapVouchersAsync).
/// </summary>
public sealed record ErpArapVoucherFilter;
