namespace ERP.Core.Models.Entities;

using System.Text.Json.Serialization;

/// <summary>
/// Satış Siparişi — general-purpose sales order entity wrapping the native
/// <c>SLSIPARIS</c> table. Holds normalised ERP-neutral fields plus the auditable
/// native columns in <see cref="Extensions"/>.
/// </summary>
public sealed record ErpSalesOrder
{
    /// <summary>Native ID of the sales order (SLSIPARIS.Id).</summary>
    public required string Number { get; init; }

    /// <summary>Human-readable document number (SLSIPARIS.EVRAKNO).</summary>
    public string? DocumentNumber { get; init; }

    /// <summary>Order date.</summary>
    public required DateOnly Date { get; init; }

    /// <summary>Requested delivery date.</summary>
    public DateOnly? DeliveryDate { get; init; }

    /// <summary>Customer account code (SLSIPARIS.ARP_CODE).</summary>
    public required string ArpCode { get; init; }

    /// <summary>Order status mapped from TRCODE.</summary>
    public ErpSalesOrderStatus Status { get; init; } = ErpSalesOrderStatus.Open;

    /// <summary>Currency code from the document header.</summary>
    public string? CurrencyCode { get; init; }

    /// <summary>Exchange rate applied to the order.</summary>
    public decimal? ExchangeRate { get; init; }

    /// <summary>Net total before tax.</summary>
    public decimal? NetTotal { get; init; }

    /// <summary>Grand total — NetTotal + total tax amount.</summary>
    public decimal? GrandTotal { get; init; }

    /// <summary>Line items — one entry per SLSIPARISFICHELINE.</summary>
    public IReadOnlyList<ErpSalesOrderLine> Lines { get; init; } = [];

    /// <summary>Auditable native columns from SLSIPARIS (customer text, warehouse, region, reference, etc.).</summary>
    public ErpFieldBag Extensions { get; init; } = new();

    /// <summary>Operational metadata for the sync cycle that produced this order.</summary>
    public ErpProvenance? Provenance { get; init; }
}

/// <summary>Load-shaping filter for <see cref="ErpSalesOrder"/> queries against SLSIPARIS.</summary>
public sealed record ErpSalesOrderFilter
{
    /// <summary>Filter orders whose native ID starts with this prefix.</summary>
    public string? NumberPrefix { get; init; }

    /// <summary>Filter orders for a specific customer account code (SLSIPARIS.ARP_CODE).</summary>
    public string? ArpCode { get; init; }

    /// <summary>Lower bound for order date (inclusive).</summary>
    public DateOnly? DateFrom { get; init; }

    /// <summary>Upper bound for order date (inclusive).</summary>
    public DateOnly? DateTo { get; init; }

    /// <summary>Filter by order status (null = all non-cancelled orders).</summary>
    [JsonConverter(typeof(LenientJsonStringEnumConverter<ErpSalesOrderStatus>))]
    public ErpSalesOrderStatus? Status { get; init; }

    /// <summary>Skip the first N rows (pagination). Default 0.</summary>
    public int Skip { get; init; }

    /// <summary>Take at most this many rows (0 = unlimited). Default 100.</summary>
    public int Take { get; init; } = 100;
}

/// <summary>
/// Sales order line — one row of SLSIPARISFICHELINE.
/// </summary>
public sealed record ErpSalesOrderLine
{
    /// <summary>Sequence number within the order (SLSIPARISFICHELINE.KALEMSIRANO).</summary>
    public required int LineNumber { get; init; }

    /// <summary>Item/product code (STOK_KODU).</summary>
    public required string ItemCode { get; init; }

    /// <summary>Item description text (FISSATIRRACIKLAMA).</summary>
    public string? Description { get; init; }

    /// <summary>Requested quantity in the primary unit (MIKTAR).</summary>
    public required decimal Quantity { get; init; }

    /// <summary>Fulfilled/delivered quantity (TESLIMMIKTAR); null when not yet delivered.</summary>
    public decimal? DeliveredQuantity { get; init; }

    /// <summary>Primary unit of measure (BIRIM).</summary>
    public string? UnitCode { get; init; }

    /// <summary>Unit price before VAT (BFIYAT).</summary>
    public decimal? UnitPrice { get; init; }

    /// <summary>VAT/KDV rate in percent (VERGIORANI).</summary>
    public decimal? VatRate { get; init; }

    /// <summary>Per-line status mapped from TESLIMDURUMU.</summary>
    public ErpSalesOrderLineStatus LineStatus { get; init; } = ErpSalesOrderLineStatus.Open;

    /// <summary>Auditable native columns from SLSIPARISFICHELINE (total, currency, KDV matrah, etc.).</summary>
    public ErpFieldBag Extensions { get; init; } = new();
}
