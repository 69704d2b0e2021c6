/*
 * Tests three screens against test databases from the Databases collection. Each screen is built
 * with RuntimeHelpers.GetUninitializedObject, so no constructor runs, and the test sets only what
 * the step under test reads. The inventory test seeds two shipped pallets and one unloaded pallet
 * in one location and passes them in as read and parsed items. After FixInventory it checks that
 * the unloaded pallet took the first shipped label and is now that read's pallet. The trip tests
 * check that a delete cannot run for an id the database lacks, and that a pallet search run before
 * any text is typed matches nothing.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using ERP.Core.ViewModels.TripPlannings;
using ERP.Core.ViewModels.TripRowPallets;
using ERP.Core.ViewModels.WMSInventories;
using ERP.Database;
using ERP.Database.Views;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A warehouse inventory's fix of shipped reads, whose one unloaded pallet takes one label only
/// and becomes the pallet of the read, a trip planning row deleted in the database meanwhile, and
/// a pallet search on a trip row.
/// The screens are made without their constructors, which start a WPF timer.
/// </summary>
[Collection(nameof(Databases))]
public class InventoryFixAndTripRowsTests
{
    /// <summary>
    /// Allocates the screen with every field at its default value; neither constructors nor field
    /// initializers run, so anything a test relies on must be assigned afterwards.
    /// </summary>
    private static T Screen<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));

    [Fact]
    public void TwoShippedReadsOfOneProductDoNotBothTakeTheOneUnloadedPallet()
    {
        using var erp = NewErp();
        var product = erp.Products.Add(new Product { Code = "P1" });
        var location = erp.DepositLocations.Add(new DepositLocation { Deposit = new Deposit(), Code = "A" });
        // Every pallet shares the product, the location and a quantity of 10, so pallets differ
        // only in the SSCC (also used as the barcode) and in HasBeenDownloaded, which is set to
        // the shipped flag.
        Pallet Add(string sscc, bool shipped) => erp.Pallets.Add(new Pallet
        {
            Sscc = sscc, Barcode = sscc, Product = product, Quantity = 10m, DepositLocation = location, HasBeenDownloaded = shipped
        });
        var first = Add("S1", true);
        var second = Add("S2", true);
        var unloaded = Add("U1", false);
        erp.SaveChanges();

        var screen = Screen<WMSInventoryViewModel>();
        screen.InventoryDbContext = erp;
        // The inventory item sits in a private field, so reflection sets it. It carries the same
        // location id that every read below uses.
        typeof(WMSInventoryViewModel).GetField("_inventoryItem", BindingFlags.Instance | BindingFlags.NonPublic)!
            .SetValue(screen, new InventoryItem { DepositLocationId = location.Id });
        InventoryReadItem Read(Pallet pallet, InventoryReadStatus status) => new()
        {
            Pallet = pallet, PalletId = pallet.Id, Sscc = pallet.Sscc, Status = (int)status, DepositLocationId = location.Id
        };
        // Only the two shipped reads are read items. The parsed list also holds the unloaded
        // pallet, the one pallet that can receive a shipped read's label.
        screen.InventoryReadItems.Add(Read(first, InventoryReadStatus.Shipped));
        screen.InventoryReadItems.Add(Read(second, InventoryReadStatus.Shipped));
        screen.InventoryParsedItems.Add(Read(first, InventoryReadStatus.Shipped));
        screen.InventoryParsedItems.Add(Read(second, InventoryReadStatus.Shipped));
        screen.InventoryParsedItems.Add(Read(unloaded, InventoryReadStatus.Unloaded));

        screen.FixInventory();

        // The unloaded pallet takes S1, the label of the first shipped read. The second shipped
        // pallet keeps S2, because the single unloaded pallet cannot take two labels.
        Assert.Equal(("S1", "S2"), (unloaded.Sscc, second.Sscc));
        // The S1 read now points at the pallet that was unloaded.
        Assert.Equal(unloaded.Id, screen.InventoryReadItems.Single(x => x.Sscc == "S1").PalletId);
    }

    [Fact]
    public void ARowNoLongerInTheDatabaseCannotBeDeleted()
    {
        using var erp = NewErp();
        var screen = Screen<TripPlanningRowsViewModel>();
        screen.DbContext = erp;

        // No row with this id was added to the fresh database.
        Assert.False(screen.DeleteCommand.CanExecute(12345));
    }

    [Fact]
    public void APalletSearchBeforeAnythingIsTypedMatchesNothing()
    {
        var list = Screen<TripRowPalletsInnerEditableListViewModel>();

        // The list was never given search text, so the search runs on default values.
        list.SearchPallet();

        Assert.Equal(0, list.MatchingPalletsType);
    }
}
