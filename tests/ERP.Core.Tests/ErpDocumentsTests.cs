/*
 * Checks the ERP exchange documents in memory, with no database. Two helpers build a journal
 * voucher from account, debit and credit lines, and each test hands vouchers, usage queries or
 * JSON filter text to static validator, usage and filter members, then compares what comes back.
 * Validation errors come back as an ordered list of codes, so the tests fix both which rules fire
 * and the order they are reported in. No state is shared between tests.
 */
using System.Text.Json;
using ERP.Core.Models;
using ERP.Core.Models.Entities;

namespace ERP.Core.Tests;

/// <summary>
/// The ERP documents exchanged with an outside accounting system: voucher checks, account usage
/// flags and lenient filters.
/// </summary>
public class ErpDocumentsTests
{
    /// <summary>
    /// Every voucher gets the same number, date and journal type, so only its lines vary between
    /// cases; called with no lines it gives the empty voucher of the second test.
    /// </summary>
    private static ErpGlVoucher Voucher(params ErpGlVoucherLine[] lines) =>
        new() { Number = "V1", Date = new DateOnly(2024, 1, 31), Type = ErpGlVoucherType.Journal, Lines = lines };

    private static ErpGlVoucherLine Line(string account, decimal debit, decimal credit) =>
        new() { AccountCode = account, Debit = debit, Credit = credit };

    [Fact]
    public void ABalancedVoucherPassesAndAnUnbalancedOneFailsWithItsFirstError()
    {
        // A debit of 50 and a credit of 50.00 are equal as decimals despite their different scale,
        // so the voucher balances and TryFail returns null instead of a failure result.
        Assert.Null(ErpGlVoucherValidator.TryFail(Voucher(Line("100", 50m, 0m), Line("600", 0m, 50.00m))));

        // A whitespace-only account counts as missing, and debits of 50 against credits of 40
        // leave the voucher unbalanced, so two errors are expected.
        var result = ErpGlVoucherValidator.TryFail(Voucher(Line(" ", 50m, 0m), Line("600", 0m, 40m)));

        Assert.False(result!.Success);
        Assert.Equal(ErpResultKind.ErrorOccurred, result.Kind);
        // The line's account error comes before the voucher-wide balance error in the list.
        Assert.Equal(new[] { ErpGlVoucherValidator.CodeAccountRequired, ErpGlVoucherValidator.CodeUnbalanced }, result.ValidationErrors.Select(x => x.Code));
        // The result's own message is the message of the first error in the list.
        Assert.Equal(result.ValidationErrors[0].Message, result.Message);
    }

    [Fact]
    public void ALineHasOneAmountErrorAtMostAndAnEmptyVoucherOnlyOne()
    {
        // Line one has a negative debit and a credit but reports only the negative amount; line
        // two has both sides; line three has neither. Debits total -5 + 5 + 0 = 0 and credits 5 +
        // 5 + 0 = 10, so the voucher is also unbalanced.
        var errors = ErpGlVoucherValidator.Validate(Voucher(Line("100", -5m, 5m), Line("100", 5m, 5m), Line("100", 0m, 0m)));

        Assert.Equal(new[] { ErpGlVoucherValidator.CodeNegativeAmount, ErpGlVoucherValidator.CodeBothSides, ErpGlVoucherValidator.CodeNoAmount, ErpGlVoucherValidator.CodeUnbalanced },
            errors.Select(x => x.Code));
        // A voucher with no lines yields exactly one error, the empty-lines code.
        Assert.Equal(ErpGlVoucherValidator.CodeLinesEmpty, Assert.Single(ErpGlVoucherValidator.Validate(Voucher())).Code);
    }

    [Fact]
    public void AForeignSupplierImportsAndADomesticCustomerOnlySells()
    {
        // A nonblank country code other than the home country counts as foreign, while a
        // whitespace code does not.
        Assert.True(ErpArpUsage.IsForeign("DE", "Türkiye"));
        Assert.False(ErpArpUsage.IsForeign(" ", "Türkiye"));

        // Record equality compares the five flags in order: a foreign supplier sets the first,
        // third and fifth, and a domestic customer only the second and fifth.
        Assert.Equal(new ErpArpUsage(true, false, true, false, true), ErpArpUsage.Default(ErpArpKind.Supplier, foreign: true));
        Assert.Equal(new ErpArpUsage(false, true, false, false, true), ErpArpUsage.Default(ErpArpKind.Customer));
    }

    /// <summary>
    /// The name "closed" is read case-insensitively and the number 3 maps to its enum value, while
    /// the unknown name "shipped" and the out-of-range 9 leave Status null.
    /// </summary>
    [Theory]
    [InlineData("{\"Status\":\"closed\"}", ErpSalesOrderStatus.Closed)]
    [InlineData("{\"Status\":3}", ErpSalesOrderStatus.Cancelled)]
    [InlineData("{\"Status\":\"shipped\"}", null)]
    [InlineData("{\"Status\":9}", null)]
    public void AnOrderFilterReadsAStatusLeniently(string json, ErpSalesOrderStatus? status)
    {
        // Deserializing must not throw for the unknown values, since the assertion expects a null
        // status.
        var filter = JsonSerializer.Deserialize<ErpSalesOrderFilter>(json)!;

        Assert.Equal(status, filter.Status);
    }
}
