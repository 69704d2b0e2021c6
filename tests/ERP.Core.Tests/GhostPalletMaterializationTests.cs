/*
 * Builds a saved outbound row and a ghost-produced row of 200 linked to it, puts ghost pallets on
 * those rows and checks what MaterializeGhost writes. Each pallet is read back without tracking
 * through a second context before it is handed over, so the method gets a detached object plus the
 * context passed beside it. The results are read through yet another context, so they reflect what
 * was saved rather than what the first context still tracks.
 */
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Database;
using System.Data.Entity;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// Turning what remains of a ghost pallet into a real pallet: its quantity leaves out deleted
/// children, and the ghosts of one ghost row share one real row.
/// </summary>
[Collection(nameof(Databases))]
public class GhostPalletMaterializationTests
{
    /// <summary>
    /// The outbound row is saved in a transaction of its own first, because the ghost row stores
    /// its Id as LinkedProductTransactionRowId.
    /// </summary>
    private static (ProductTransactionRow Ghost, ProductTransactionRow Outbound) GhostRow(ErpDatabaseContainer erp)
    {
        var unit = erp.MeasureUnits.Add(new MeasureUnit());
        // One unit serves as both main and alternative unit, and the group sets two decimals.
        var product = erp.Products.Add(new Product { ProductGroup = new ProductGroup { DecimalsNumber = 2 }, MainMeasureUnit = unit, AlternativeMeasureUnit = unit });
        var outbound = new ProductTransactionRow { Product = product, MainMeasureUnit = unit, AlternativeMeasureUnit = unit };
        erp.ProductTransactions.Add(new ProductTransaction { TransactionType = new TransactionType(), DocumentDate = DateTime.Today, ProductTransactionRows = { outbound } });
        erp.SaveChanges();
        var ghost = new ProductTransactionRow
        {
            Product = product, MainMeasureUnit = unit, AlternativeMeasureUnit = unit, MainQuantity = 200m,
            IsGhostProduced = true, LinkedProductTransactionRowId = outbound.Id
        };
        erp.ProductTransactions.Add(new ProductTransaction { TransactionType = new TransactionType(), DocumentDate = DateTime.Today, ProductTransactionRows = { ghost } });
        erp.SaveChanges();
        return (ghost, outbound);
    }

    /// <summary>
    /// Every ghost pallet holds 100 and points inbound at the ghost row and outbound at the
    /// outbound row. Children get their own quantity and deletion flag and an empty Sscc.
    /// </summary>
    private static Pallet GhostPallet(ErpDatabaseContainer erp, (ProductTransactionRow Ghost, ProductTransactionRow Outbound) rows, string sscc, params (decimal Quantity, bool IsDeleted)[] children)
    {
        var pallet = erp.Pallets.Add(new Pallet
        {
            Product = rows.Ghost.Product, Quantity = 100m, Sscc = sscc, Barcode = sscc, IsGhostProduced = true,
            InboundProductTransactionRowId = rows.Ghost.Id, OutboundProductTransactionRowId = rows.Outbound.Id
        });
        foreach (var child in children)
            pallet.GhostChildrenPallets.Add(new Pallet { Product = rows.Ghost.Product, Quantity = child.Quantity, Sscc = "", IsDeleted = child.IsDeleted });
        erp.SaveChanges();
        // The ghost production screen hands over a pallet read by another context.
        using var read = Erp();
        // Include loads the children together with the pallet, because the reading context is
        // disposed when the method returns and they could not be loaded afterwards.
        return read.Pallets.Include(x => x.GhostChildrenPallets).AsNoTracking().First(x => x.Id == pallet.Id);
    }

    [Fact]
    public void TheRealPalletHoldsWhatTheLiveChildrenLeaveOfTheGhost()
    {
        using var erp = NewErp();
        // The live child of 30 is subtracted and the deleted child of 20 is ignored: 100 - 30 =
        // 70.
        var ghost = GhostPallet(erp, GhostRow(erp), "G0001", (30m, false), (20m, true));

        // MaterializeGhost reports success by returning true.
        Assert.True(GhostProductionUtils.MaterializeGhost(ghost, erp));

        using var saved = Erp();
        // The real pallet made from ghost G0001 is found under the label 1G001.
        Assert.Equal(70m, saved.Pallets.Single(x => x.Sscc == "1G001").Quantity);
    }

    [Fact]
    public void TheGhostsOfOneGhostRowBecomeRealPalletsOfOneRealRow()
    {
        using var erp = NewErp();
        var rows = GhostRow(erp);
        // Two ghost pallets of 100 each rest on the same ghost row.
        var first = GhostPallet(erp, rows, "G0001");
        var second = GhostPallet(erp, rows, "G0002");

        GhostProductionUtils.MaterializeGhost(first, erp);
        // Materializing the second pallet has to reuse the real row made for the first instead of
        // adding another one.
        GhostProductionUtils.MaterializeGhost(second, erp);

        using var saved = Erp();
        // Exactly one non-ghost row may exist in the ghost row's transaction. It counts 2 in
        // UdcNumber and has a MainQuantity of 200, which equals both the two pallets' 100 + 100
        // and the ghost row's own quantity.
        var real = Assert.Single(saved.ProductTransactionRows.Where(x => x.ProductTransactionId == rows.Ghost.ProductTransactionId && !x.IsGhostProduced).ToList());
        Assert.Equal((200m, 2), (real.MainQuantity, real.UdcNumber));
    }
}
