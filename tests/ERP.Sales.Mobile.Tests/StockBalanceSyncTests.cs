/*
 * Lookup subclasses the balance synchronizer only to reach its protected GetLocalEntity. The test
 * checks that a downloaded balance finds its local row by comparing article and warehouse
 * separately, not their joined text.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Sales.Mobile.Synchronization;

namespace ERP.Sales.Mobile.Tests;

/// <summary>Stock balances downloaded by the synchronisation.</summary>
[Collection("sales app")]
public class StockBalanceSyncTests
{
    private readonly SalesAppFixture f;
    public StockBalanceSyncTests(SalesAppFixture fixture) => f = fixture;

    private sealed class Lookup : saldosart_synchronizer
    {
        /// <summary>
        /// Hands the remote balance and the unit of work straight to GetLocalEntity.
        /// </summary>
        public saldosart Local(saldosart remote, UnitOfWorkSL uow) => GetLocalEntity(remote, uow);
    }

    [Fact]
    public void A_downloaded_balance_is_matched_on_article_and_warehouse_each_on_its_own()
    {
        var uow = f.App.UOWGenerator.Create();
        var lookup = new Lookup();

        // The existing A1 balance of the main warehouse is found.
        Assert.Equal("A1", lookup.Local(new saldosart { articuloID = "A1", bodegaID = MasterData.Warehouse }, uow).articuloID);
        // "A1" + "B1" and "A1B" + "1" join to the same text.
        Assert.Null(lookup.Local(new saldosart { articuloID = "A1B", bodegaID = "1" }, uow));
    }
}
