/*
 * Saves a header together with its rows on a fresh company database, then counts the stored rows
 * with an untracked query. The last test calls the consignment screen's private document generator
 * through reflection. It then checks, on a separate context, that no header was kept after the
 * failure. That test loads AppSettings, which Dispose clears after each test.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.ConsignmentStockManager;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using System.Data.Entity;
using System.Reflection;
using System.Runtime.CompilerServices;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A header saved together with the rows its screen adds to it counts as a successful save, and
/// one whose rows fail is not kept.
/// </summary>
[Collection(nameof(Databases))]
public class HeaderWithRowsSaveTests : IDisposable
{
    /// <summary>
    /// Clears the settings the consignment test loads.
    /// </summary>
    public void Dispose() => AppSettings.ClearCache();

    [Fact]
    public void AGarbageCollectionSavedWithItsRowsIsReturned()
    {
        using var erp = NewErp();
        var model = new GarbageCollectionModel(new GarbageCollection { DepositId = 1 });
        model.Entity.DocumentNumber = "GC1";
        model.Entity.GarbageCollectionRows.Add(new GarbageCollectionRow { ProductId = 1, Quantity = 5 });
        model.Entity.GarbageCollectionRows.Add(new GarbageCollectionRow { ProductId = 2, Quantity = 7 });

        // A successful save returns the very entity it was given.
        Assert.Same(model.Entity, model.Save(erp));
        // An untracked query counts the rows stored under the header's new id, not the ones held
        // in memory.
        Assert.Equal(2, erp.GarbageCollectionRows.AsNoTracking().Count(x => x.GarbageCollectionId == model.Entity.Id));
    }

    [Fact]
    public void AnAttachmentTypeSavedWithItsLinkingRulesIsReturned()
    {
        using var erp = NewErp();
        var type = new AttachmentType { Name = "Drawings", EntityName = "Bom" };
        type.AttachmentTypeLinkingRules.Add(new AttachmentTypeLinkingRule { LinkedEntityName = "Order" });

        Assert.Same(type, new AttachmentTypeModel(type).Save(erp));
        // The linking rule is stored under the id the type received on save.
        Assert.Equal("Order", erp.AttachmentTypeLinkingRules.AsNoTracking().Single(x => x.AttachmentTypeId == type.Id).LinkedEntityName);
    }

    [Fact]
    public async Task AConsignmentDocumentWhoseSourceRowIsGoneLeavesNoHeaderBehind()
    {
        using var erp = NewErp();
        // The transaction type and the editing state the generator reads, both set to id 1.
        AppSettings.Load(new[]
        {
            new GetSettingsResult { Path = "Root.ConsignmentStock.TransactionTypeId", Key = "TransactionTypeId", Value = "1" },
            new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing", Key = "ProductTransactionStates:Editing", Value = "1" }
        });
        // The screen is made without its constructor, so its context is set by hand.
        var grouping = (ConsignmentStockManagerGroupingViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ConsignmentStockManagerGroupingViewModel));
        grouping.DbContext = erp;
        // Row id 99 is not in the new database, so the source row the document would use is
        // missing.
        grouping.OutboundProductTransactionItems.Add(new ConsignmentStockOutboundProductTransactionRowItem { Id = 99, OutboundProductTransactionItem = new OutboundProductTransactionItem() });
        // The generator is private and returns a Task, which is awaited after Invoke.
        var generate = typeof(ConsignmentStockManagerGroupingViewModel).GetMethod("GenerateDocuments", BindingFlags.NonPublic | BindingFlags.Instance);

        // Any InvalidOperationException or subtype is accepted.
        await Assert.ThrowsAnyAsync<InvalidOperationException>(() => (Task)generate.Invoke(grouping, null));
        using var check = Erp();
        // A new context sees the stored state: no product transaction header was saved.
        Assert.Empty(check.ProductTransactions);
    }
}
