/*
 * Builds stock movement, lot, project status and production order rows in a context from NewErp,
 * then checks what their models compute, save and delete. Row models read settings when they are
 * built, so the constructor loads the settings into AppSettings before each test and Dispose
 * clears the cache after it. xUnit builds a new instance for every test, so each test gets its own
 * load. Lots and statuses are detached and read back before saving, to show that Save updates the
 * stored row instead of adding a copy.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Data.Entity;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A stock movement row's price per square metre, a production lot and a project status saved
/// again after being read, and a production order row deleted together with its routing.
/// </summary>
[Collection(nameof(Databases))]
public class StockAndProductionRowsTests : IDisposable
{
    /// <summary>
    /// The settings the rows' models read when they are built, each with its own id.
    /// </summary>
    private static readonly string[] Settings =
    {
        "DepositTypes:Extern", "DepositTypes:Internal", "DepositTypes:Quality", "DepositTypes:SubcontractorWork",
        "ProductionOrderRowsStocksValueTypes:AveragePurchasePriceOrLastPurchasePrice", "ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice",
        "TransactionTypeAccountTypes:Customer", "TransactionTypeAccountTypes:Deposit", "TransactionTypeAccountTypes:Machine", "TransactionTypeAccountTypes:Supplier",
        "TransactionTypeIsFiscal:NotFiscal", "TransactionTypeIsManagement:NotManaged",
        "TransactionTypeSubcontractorTreatments:SubContractorProduction", "TransactionTypeSubcontractorTreatments:SubcontractorLoad", "TransactionTypeSubcontractorTreatments:SubcontractorUnLoad",
        "TransactionTypeTreatments:Inbound", "TransactionTypeTreatments:Outbound", "TransactionTypeTreatments:Transformation",
        "TransformationTypes:Load", "TransformationTypes:Unload",
    };

    /// <summary>
    /// Each key gets the path prefix plus its own name, and its position plus one as its value. So
    /// DepositTypes:Extern gets "1" and TransformationTypes:Unload, the twentieth, gets "20".
    /// PriceManagement is added with value "1" under its own path.
    /// </summary>
    public StockAndProductionRowsTests() =>
        AppSettings.Load(Settings.Select((x, i) => new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds." + x, Key = x, Value = (i + 1).ToString() })
            .Append(new GetSettingsResult { Path = "Root.ManufacturingInformations.PriceManagement", Key = "PriceManagement", Value = "1" }));

    public void Dispose() => AppSettings.ClearCache();

    [Fact]
    public void ARowInvoicedPerSquareMetreKeepsItsValuePerUnitAsItsPricePerSquareMetre()
    {
        using var erp = NewErp();
        var product = erp.Products.Add(new Product { Code = "P1" });
        var squareMetre = erp.MeasureUnits.Add(new MeasureUnit { Code = "MQ" });
        erp.SaveChanges();
        var row = new ProductTransactionRow { ProductId = product.Id, InvoiceMeasureUnitId = squareMetre.Id, InvoiceQuantity = 400, InvoiceValuePerUnit = 0.35m };

        // The row is never saved, so the model alone gives PriceMQ. With the square metre unit as
        // the invoice unit, PriceMQ is the 0.35 value per unit, and the quantity of 400 plays no
        // part in it.
        Assert.Equal(0.35m, new ProductTransactionRowModel(row).PriceMQ);
    }

    [Fact]
    public void AnExistingLotReadAgainAndSavedIsUpdatedNotCopied()
    {
        using var erp = NewErp();
        var lot = erp.ProductionOrderRowLots.Add(new ProductionOrderRowLot { LotIdentifier = "L1", ProductionQuantity = 100 });
        erp.SaveChanges();
        // After detaching, the context no longer tracks this instance, so Save has to find the
        // stored row by its key.
        erp.Entry(lot).State = EntityState.Detached;
        var model = new ProductionOrderRowLotModel(new ProductionOrderRowLotModel().GetEntity(lot.Id));
        model.Entity.ProductionQuantity = 80;

        Assert.Same(model.Entity, model.Save(erp));
        // AsNoTracking reads the stored value, and Single also fails if Save inserted a copy.
        Assert.Equal(80m, erp.ProductionOrderRowLots.AsNoTracking().Single().ProductionQuantity);
    }

    [Fact]
    public void AnExistingProjectStatusReadAgainAndSavedIsUpdatedNotCopied()
    {
        using var erp = NewErp();
        var status = erp.ProjectStatus.Add(new ProjectStatus { Code = "OPEN", Description = "Open" });
        erp.SaveChanges();
        erp.Entry(status).State = EntityState.Detached;
        var model = new ProjectStatusModel(new ProjectStatusModel().GetEntity(status.Id));
        model.Entity.Description = "Opened";

        // Save must hand back the same instance it was given, and the table must still hold one
        // status with the new description.
        Assert.Same(model.Entity, model.Save(erp));
        Assert.Equal("Opened", erp.ProjectStatus.AsNoTracking().Single().Description);
    }

    [Fact]
    public void AProductionOrderRowWithARoutingIsDeletedAsASuccess()
    {
        using var erp = NewErp();
        // The routing is added through the navigation collection, so one SaveChanges stores both
        // with the link between them.
        var row = erp.ProductionOrderRows.Add(new ProductionOrderRow());
        row.ProductionOrderRowRoutings.Add(new ProductionOrderRowRouting());
        erp.SaveChanges();

        Assert.True(new ProductionOrderRowModel().Delete(row.Id, erp));
        // Delete returns true, but the row stays in the table with IsDeleted set; its routing did
        // not block the delete.
        Assert.True(erp.ProductionOrderRows.AsNoTracking().Single().IsDeleted);
    }
}
