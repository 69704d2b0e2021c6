using System.Runtime.CompilerServices;

namespace ERP.Core.Models.Entities;

/// <summary>
/// Cari hesap karti: "alici/satici" olarak hem musteri hem tedarikci icin kullanilan kart (Logo <c>CLCARD</c>).
///
/// <para>Kimlik, vergi, adres, iletisim, ozel kod, finans ve ticari alanlar tasinir. Diger kaynak alanlari
/// <see cref="Extensions"/> icinde durur.</para>
///
/// <para>Alanlar metin ya da bos birakilabilir degerler olarak kalir: yerel ayar, hizalama ve gorsel
/// ifade bu kaydin isi degildir.</para>
/// </summary>
public sealed record ErpArp
{
    /// <summary>Cari hesap kodu (CLCARD.CODE). Zorunlu.</summary>
    public required string Code { get; init; }

    /// <summary>Cari hesap unvani (CLCARD.DEFINITION_). Zorunlu.</summary>
    public required string Title { get; init; }

    /// <summary>
    /// Adi (CLCARD.NAME).
    /// </summary>
    public string? Name { get; init; }

    /// <summary>
    /// Soyadi (CLCARD.SURNAME).
    /// </summary>
    public string? Surname { get; init; }

    /// <summary>
    /// Kart tipi (CLCARD.CARDTYPE).
    /// </summary>
    public ErpArpKind Kind { get; init; }

    /// <summary>
    /// Vergi numarasi (CLCARD.TAXNR_).
    /// </summary>
    public string? TaxNumber   { get; init; }
    public string? TaxOffice   { get; init; }
    public string? IdentityNo  { get; init; }
    public string? CountryCode { get; init; }

    // ── Adres & iletisim ──
    public string? Address1  { get; init; }
    public string? Address2  { get; init; }
    public string? PostalCode { get; init; }
    public string? City      { get; init; }
    public string? Town      { get; init; }

    /// <summary>
    /// Ulke adi (CLCARD.COUNTRYNAME).
    /// </summary>
    public string? CountryName { get; init; }
    public string? Phone1      { get; init; }
    public string? Phone2      { get; init; }
    public string? Email       { get; init; }

    /// <summary>
    /// Isletme-ici ozel kodlar — SPECODE/SPECODE2..5 (CLCARD).
    /// </summary>
    public string? SpecialCode1  { get; init; }
    public string? SpecialCode2  { get; init; }
    public string? SpecialCode3  { get; init; }
    public string? SpecialCode4  { get; init; }
    public string? SpecialCode5  { get; init; }

    /// <summary>
    /// Muhasebe kodu (CLCARD.ACCCODE).
    /// </summary>
    public string? AccountingCode { get; init; }
    /// <summary>
    /// Nullable like the other flags: only true or false carries a source value.
    /// </summary>
    public bool? IsPersonCompany { get; init; }

    // ── Vergi / e-belge ──
    public string? TaxOfficeCode        { get; init; }
    /// <summary>
    /// Null means the e-invoice state is unknown, not that the account is a non-user.
    /// </summary>
    public bool?   EInvoiceUser         { get; init; }
    /// <summary>
    /// The profile is kept as a raw number with no range check here.
    /// </summary>
    public int?    EInvoiceProfile      { get; init; }
    public string? EInvoicePostLabel    { get; init; }
    public string? EArchiveEmail        { get; init; }
    public string? AuthCode             { get; init; }

    // ── Iletisim (ek) ──
    public string? Contact              { get; init; }
    public string? CellPhone            { get; init; }
    public string? Fax                  { get; init; }
    public string? WebAddress           { get; init; }
    public string? District             { get; init; }

    // ── Finans & ticaret ───
    public string? PaymentPlanCode { get; init; }
    /// <summary>
    /// Null means no limit was supplied. Zero is a separate, explicit value and must be kept apart
    /// from null.
    /// </summary>
    public decimal? RiskLimit      { get; init; }

    // ── Ticari islem izinleri ──
    public bool? PurchaseBrowse { get; init; }
    public bool? SalesBrowse    { get; init; }
    public bool? ImportBrowse   { get; init; }
    public bool? ExportBrowse   { get; init; }
    public bool? FinanceBrowse  { get; init; }

    public ErpRecordStatus Status { get; init; }

    /// <summary>
    /// Defaults to a fresh, empty bag for each card, so callers that never set it can add to it
    /// without a null check. Two cards compare equal only if their bags compare equal under
    /// ErpFieldBag's own equality.
    /// </summary>
    public ErpFieldBag Extensions { get; init; } = new();
    public ErpProvenance Provenance { get; init; }
}
