/*
 * Defines an immutable general-ledger voucher record with its lines, a filter for listing
 * vouchers, and a static validator. Validate walks Lines once. It collects per-line errors and
 * sums debit and credit, then adds an imbalance error when the sums differ. TryFail turns those
 * errors into a failed result, or null when there are none. WithComputedTotals writes the line
 * sums into a copy of the voucher. Validation never reads the stored TotalDebit and TotalCredit,
 * so those can disagree with the lines until WithComputedTotals is applied.
 */
using ERP.Core.Models;

namespace ERP.Core.Models.Entities;

/// <summary>
/// ERP muhasebe fisi: baslik bilgileri ve detay satirlari.
/// </summary>
public sealed record ErpGlVoucher
{
    /// <summary>Fis belge no.</summary>
    public required string Number { get; init; }

    /// <summary>Iliskili harici evrak numarasi.</summary>
    public string? DocumentNumber { get; init; }

    /// <summary>Fis tarihi.</summary>
    public required DateOnly Date { get; init; }

    /// <summary>Fis tipi.</summary>
    public required ErpGlVoucherType Type { get; init; }

    /// <summary>Aciklama.</summary>
    public string? Description { get; init; }

    /// <summary>Toplam borc tutari.</summary>
    public decimal TotalDebit { get; init; }

    /// <summary>Toplam alacak tutari.</summary>
    public decimal TotalCredit { get; init; }

    /// <summary>Iptal edilmis mi.</summary>
    public bool IsCancelled { get; init; }

    /// <summary>Fis detay satirlari.</summary>
    public IReadOnlyList<ErpGlVoucherLine> Lines { get; init; } = [];

    /// <summary>
    /// Each new voucher gets its own empty bag, but a with-expression copies only the reference, so
    /// copies share the same bag instance.
    /// </summary>
    public ErpFieldBag Extensions { get; init; } = new();
    public ErpProvenance? Provenance { get; init; }
}

/// <summary>
/// Tek fis satiri.
/// </summary>
public sealed record ErpGlVoucherLine
{
    /// <summary>Satir sira no.</summary>
    public int LineNumber { get; init; }

    /// <summary>Hesap kodu.</summary>
    public required string AccountCode { get; init; }

    /// <summary>Maliyet merkezi kodu. Opsiyonel.</summary>
    public string? CostCenterCode { get; init; }

    /// <summary>Proje kodu. Opsiyonel.</summary>
    public string? ProjectCode { get; init; }

    /// <summary>Borc tutari.</summary>
    public decimal Debit { get; init; }

    /// <summary>Alacak tutari.</summary>
    public decimal Credit { get; init; }

    /// <summary>Satir aciklamasi.</summary>
    public string? Description { get; init; }

    /// <summary>Doviz kodu. Opsiyonel.</summary>
    public string? CurrencyCode { get; init; }

    /// <summary>Doviz kuru. Opsiyonel.</summary>
    public decimal? ExchangeRate { get; init; }

    /// <summary>
    /// Same default as on the voucher: a fresh empty bag per line, shared by any with-copy of the
    /// line.
    /// </summary>
    public ErpFieldBag Extensions { get; init; } = new();
}

/// <summary>
/// Muhasebe fisi listeleme filtresi.
/// </summary>
public sealed record ErpGlVoucherFilter
{
    public string? NumberPrefix { get; init; }
    public string? AccountCode { get; init; }
    public DateOnly? DateFrom { get; init; }
    public DateOnly? DateTo { get; init; }
    public ErpGlVoucherType? Type { get; init; }

    /// <summary>
    /// Skip defaults to 0 and Take to 100; no range check is made on either here.
    /// </summary>
    public int Skip { get; init; }
    public int Take { get; init; } = 100;
}

/// <summary>
/// Muhasebe fisi dogrulamalari.
/// </summary>
public static class ErpGlVoucherValidator
{
    /// <summary>
    /// Stable codes placed in ErpValidationError.Code, so callers can branch on them instead of
    /// parsing the message text.
    /// </summary>
    public const string CodeLinesEmpty = "GL_LINES_EMPTY";
    public const string CodeAccountRequired = "GL_LINE_ACCOUNT_REQUIRED";
    public const string CodeNegativeAmount = "GL_LINE_NEGATIVE_AMOUNT";
    public const string CodeBothSides = "GL_LINE_BOTH_SIDES";
    public const string CodeNoAmount = "GL_LINE_NO_AMOUNT";
    public const string CodeUnbalanced = "GL_UNBALANCED";

    /// <summary>
    /// Fiste borc=alacak + her satirin net tek tarafli tutar
    /// invariantlarini dogrular. Toplamlar <see cref="ErpGlVoucher.TotalDebit"/>
    /// / <see cref="ErpGlVoucher.TotalCredit"/> alanlarindan degil
    /// <see cref="ErpGlVoucher.Lines"/>'dan hesaplanir.
    /// </summary>
    public static IReadOnlyList<ErpValidationError> Validate(ErpGlVoucher voucher)
    {
        ArgumentNullException.ThrowIfNull(voucher);
        List<ErpValidationError> errors = [];

        // An empty voucher returns only this error; the balance check is skipped because both sums
        // would be 0.
        if (voucher.Lines.Count == 0)
        {
            errors.Add(new ErpValidationError
            {
                Code = CodeLinesEmpty,
                Message = "Muhasebe fisi en az bir satir icermeli.",
                FieldName = "Lines",
            });

            return errors;
        }

        decimal totalDebit = 0m;
        decimal totalCredit = 0m;
        for (int i = 0; i < voucher.Lines.Count; i++)
        {
            ErpGlVoucherLine line = voucher.Lines[i];
            // The field path uses the zero-based index, while messages show i + 1, so the third
            // line is Lines[2] but "Satir 3".
            string field = $"Lines[{i}]";
            if (string.IsNullOrWhiteSpace(line.AccountCode))
            {
                errors.Add(new ErpValidationError
                {
                    Code = CodeAccountRequired,
                    Message = $"Satir {i + 1}: hesap kodu bos olamaz.",
                    FieldName = $"{field}.AccountCode",
                });
            }

            // The else-if chain gives each line at most one amount error, and the negative check
            // wins. For example, debit -5 with credit 3 reports only the negative error, and 0/0
            // reports only the no-amount error.
            if (line.Debit < 0m || line.Credit < 0m)
            {
                errors.Add(new ErpValidationError
                {
                    Code = CodeNegativeAmount,
                    Message = $"Satir {i + 1}: borc/alacak negatif olamaz (borc={line.Debit}, alacak={line.Credit}).",
                    FieldName = field,
                });
            }
            else if (line.Debit > 0m && line.Credit > 0m)
            {
                errors.Add(new ErpValidationError
                {
                    Code = CodeBothSides,
                    Message = $"Satir {i + 1}: borc ve alacak ayni anda dolu olamaz.",
                    FieldName = field,
                });
            }
            else if (line.Debit == 0m && line.Credit == 0m)
            {
                errors.Add(new ErpValidationError
                {
                    Code = CodeNoAmount,
                    Message = $"Satir {i + 1}: borc veya alacak dolu olmali.",
                    FieldName = field,
                });
            }

            totalDebit += line.Debit;
            totalCredit += line.Credit;
        }

        // Decimal equality with no tolerance: a debit of 100.00 against a credit of 99.999 is
        // unbalanced.
        if (totalDebit != totalCredit)
        {
            errors.Add(new ErpValidationError
            {
                Code = CodeUnbalanced,
                Message = $"Fis dengesiz: borc={totalDebit} alacak={totalCredit}",
                FieldName = nameof(ErpGlVoucher.Lines),
            });
        }

        return errors;
    }

    /// <summary>Hata varsa ilk hatanin mesaji ve tum hatalarla <c>ErpResult.Fail</c> doner.
    /// Hic hata yoksa <c>null</c> donulur.</summary>
    public static ErpResult<ErpGlVoucher>? TryFail(ErpGlVoucher voucher)
    {
        IReadOnlyList<ErpValidationError> errors = Validate(voucher);
        // The first collected error's message becomes the summary, so an empty voucher or the
        // first line's problem leads, and imbalance comes last.
        return errors.Count == 0 ? null : ErpResult<ErpGlVoucher>.Fail(errors[0].Message, errors);
    }

    /// <summary>
    /// <see cref="ErpGlVoucher.Lines"/>'dan borc/alacak toplamlarini hesaplar,
    /// **her zaman** override eder.
    /// </summary>
    public static ErpGlVoucher WithComputedTotals(ErpGlVoucher voucher)
    {
        ArgumentNullException.ThrowIfNull(voucher);
        decimal debit = 0m;
        decimal credit = 0m;
        // No validation happens here: negative amounts are summed as they are, and an empty Lines
        // list yields 0/0.
        foreach (ErpGlVoucherLine l in voucher.Lines)
        {
            debit += l.Debit;
            credit += l.Credit;
        }

        // All other fields, including Lines and Extensions, are carried over by reference into the
        // new record; the input voucher is left unchanged.
        return voucher with { TotalDebit = debit, TotalCredit = credit };
    }
}
