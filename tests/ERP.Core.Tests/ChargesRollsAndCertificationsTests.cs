/*
 * Loads a fixed set of settings into AppSettings in the constructor and clears the cache in
 * Dispose, so every test sees them and none carry over to other tests. Screen<T> creates view
 * models through GetUninitializedObject without running any constructor, so only the members a
 * test sets hold values. The tests cover the ChargeModel.ProductId setter, the rolls that
 * ConsignmentStockAddViewModel.PaperRolls lists, and CertificationReportViewModel.CanCreateReport.
 */
using System.Runtime.CompilerServices;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Certifications;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A charge's descriptions once its linked product is cleared to 0, the rolls a consignment stock
/// load lists by the management of their outbound document, and a certification report that needs
/// its certification type. The screens' view models start a WPF timer in their base constructor,
/// so they are made here without it.
/// </summary>
[Collection(nameof(Databases))]
public class ChargesRollsAndCertificationsTests : IDisposable
{
    /// <summary>
    /// These ids must match the values loaded below. ManagedUnload is not loaded as a setting; it
    /// only has to differ from NotManaged.
    /// </summary>
    private const int NotFiscal = 1, FiscalLoad = 2, NotManaged = 4, ManagedUnload = 6;

    public ChargesRollsAndCertificationsTests() => AppSettings.Load(new[]
    {
        Setting("Advanced.ComboBoxItemsIds.TransactionTypeIsFiscal:NotFiscal", NotFiscal),
        Setting("Advanced.ComboBoxItemsIds.TransactionTypeIsFiscal:Load", FiscalLoad),
        Setting("Advanced.ComboBoxItemsIds.TransactionTypeIsManagement:NotManaged", NotManaged),
        Setting("Charges.IsDefaultLinkedProductDescriptions", true),
        Setting("Charges.InheritsProductCodeFromRow", false),
    });

    public void Dispose() => AppSettings.ClearCache();

    /// <summary>
    /// Builds the path with "Root." in front and takes the key after the last dot. For example,
    /// "Advanced.ComboBoxItemsIds.TransactionTypeIsFiscal:NotFiscal" gets the key
    /// "TransactionTypeIsFiscal:NotFiscal". A bool true becomes "True".
    /// </summary>
    private static GetSettingsResult Setting(string path, object value) =>
        new() { Path = "Root." + path, Key = path.Substring(path.LastIndexOf('.') + 1), Value = value.ToString() };

    /// <summary>
    /// Every field stays at its default, because no constructor runs.
    /// </summary>
    private static T Screen<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));

    [Fact]
    public void AChargeWhoseLinkedProductWasClearedToZeroTakesItsProductsDescriptions()
    {
        using var erp = NewErp();
        var product = erp.Products.Add(new Product { Code = "P1", Description1 = "Box", Description2 = "Brown", Description3 = "B1" });
        erp.SaveChanges();
        // A LinkedProductId of 0 counts as cleared. Setting ProductId then replaces "Old" with all
        // three of the product's descriptions, since IsDefaultLinkedProductDescriptions is loaded
        // as true.
        var charge = new ChargeModel(new Charge { LinkedProductId = 0, Description1 = "Old" });

        charge.ProductId = product.Id;

        Assert.Equal(("Box", "Brown", "B1"), (charge.Entity.Description1, charge.Entity.Description2, charge.Entity.Description3));
    }

    [Fact]
    public void AConsignmentLoadListsOnlyRollsShippedOnAManagedDocument()
    {
        using var erp = NewErp();
        var product = erp.Products.Add(new Product { Code = "R1", ProductGroup = new ProductGroup() });
        var consigned = new TransactionType { Code = "IN", IsFiscalId = NotFiscal, IsManagementId = NotManaged };
        // Gives each row a new document of the given type, dated today, for the same product.
        ProductTransactionRow Row(TransactionType type) =>
            new() { Product = product, ProductTransaction = new ProductTransaction { TransactionType = type, DocumentDate = DateTime.Today } };
        // Both rolls are downloaded and came in on the same not-fiscal, not-managed type; only the
        // management id of the outbound type differs.
        Pallet Roll(string sscc, int outboundManagementId) => erp.Pallets.Add(new Pallet
        {
            Sscc = sscc, Product = product, HasBeenDownloaded = true, InboundProductTransactionRow = Row(consigned),
            OutboundProductTransactionRow = Row(new TransactionType { Code = "OUT", IsFiscalId = NotFiscal, IsManagementId = outboundManagementId })
        });
        Roll("used", ManagedUnload);
        Roll("moved", NotManaged);
        erp.SaveChanges();

        // "moved" left on a NotManaged document, so only "used" is listed.
        Assert.Equal(new[] { "used" }, Screen<ConsignmentStockAddViewModel>().PaperRolls.Select(x => x.Entity.Sscc));
    }

    [Fact]
    public void ACertificationReportCannotBeCreatedWithACertificationButNoType()
    {
        var report = Screen<CertificationReportViewModel>();
        // A certification without a type blocks the report until a type id is set.
        report.CertificationId = 3;

        Assert.False(report.CanCreateReport());
        report.CertificationTypeId = 2;
        Assert.True(report.CanCreateReport());
    }
}
