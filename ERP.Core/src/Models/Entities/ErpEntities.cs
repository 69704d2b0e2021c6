using System;
using System.Collections.Generic;

namespace ERP.Core.Models.Entities;

/// <summary>Varyant karakteristik değeri (ör. Renk = Kırmızı).</summary>
public sealed record ErpItemVariantCharacteristic
{
    /// <summary>ERP tanımı karakteristik kodu (ör. "RENK").</summary>
    public required string CharCode { get; init; }

    /// <summary>Ham metin değer.</summary>
    public required string Value { get; init; }
}

/// <summary>
/// Ürün sorgulama filtresi.
/// </summary>
public sealed record ErpItemFilter
{
    public string? CodePrefix { get; init; }
    public string? NameContains { get; init; }
    public ErpItemCardType? CardType { get; init; }
    public ErpRecordStatus? Status { get; init; }
    public int Skip { get; init; }
    /// <summary>
    /// Defaults to a page of 100 rows when Take is not set; with Skip defaulting to 0, an unset
    /// filter asks for the first 100 items.
    /// </summary>
    public int Take { get; init; } = 100;
}

/// <summary>
/// ERP satış faturası. Çok-para birimli destek için <see cref="CurrencyCode"/> +
/// <see cref="ExchangeRate"/> alanları kullanılır.
/// </summary>
public sealed record ErpSalesInvoice
{
    public required string Number { get; init; }
    /// <summary>
    /// Fatura numaralama sisteminden bağımsız belge numarası.
    /// </summary>
    public string? DocumentNumber { get; init; }
    public required DateOnly Date { get; init; }
    public TimeOnly? Time { get; init; }
    /// <summary>Cari kodu.</summary>
    public required string ArpCode { get; init; }
    /// <summary>
    /// An invoice built without InvoiceType is treated as a sale.
    /// </summary>
    public ErpSalesInvoiceType InvoiceType { get; init; } = ErpSalesInvoiceType.Sale;
    public string? AuxilCode { get; init; }
    /// <summary>
    /// Both are optional; nothing here ties ExchangeRate to CurrencyCode or fills either one.
    /// </summary>
    public string? CurrencyCode { get; init; }
    public decimal? ExchangeRate { get; init; }
    public decimal? NetTotal { get; init; }
    public decimal? GrandTotal { get; init; }

    /// <summary>
    /// Starts empty rather than null, so an invoice with no lines can be iterated directly. Record
    /// equality compares this list by reference, not by its items.
    /// </summary>
    public IReadOnlyList<ErpSalesInvoiceLine> Lines { get; init; } = [];

    /// <summary>
    /// Each instance gets its own bag, so invoices created without one never share extension
    /// values.
    /// </summary>
    public ErpFieldBag Extensions { get; init; } = new();
    public ErpProvenance? Provenance { get; init; }
}

/// <summary>ERP satış faturası satırı.</summary>
public sealed record ErpSalesInvoiceLine
{
    /// <summary>Satır sırası.</summary>
    public required int LineNumber { get; init; }

    public required string ItemCode { get; init; }
    public string? Description { get; init; }
    public required decimal Quantity { get; init; }
    public string? UnitCode { get; init; }
    public decimal? UnitPrice { get; init; }
    public decimal? VatRate { get; init; }
    public decimal? LineTotal { get; init; }

    public ErpFieldBag Extensions { get; init; } = new();
}
