using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A production order row's lot split and the split undone. The list is made without its base
/// constructor, which starts a WPF timer, with the rows and context its constructor sets.
/// </summary>
[Collection(nameof(Databases))]
public class ProductionOrderRowLotsTests
{
    [Fact]
    public void ALotWhoseSplitIsUndoneBeforeSavingHasNoChildrenAndCanBeSplitAgain()
    {
        using var erp = NewErp();
        // A lot the context does not track, as one of a row not yet saved.
        var lot = new ProductionOrderRowLot { LotIdentifier = "L1", ProductionQuantity = 10 };
        var lots = new ObservableCollection<ProductionOrderRowLot> { lot };
        // The two parts as a split leaves them, not yet saved.
        foreach (var quantity in new[] { 5m, 5m })
        {
            var part = new ProductionOrderRowLot { ProductionQuantity = quantity };
            lots.Add(part);
            lot.ChildrenProductionOrderRowLots.Add(part);
            part.FatherProductionOrderRowLot = lot;
        }
        var list = (ProductionOrderRowLotsInnerEditableListViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ProductionOrderRowLotsInnerEditableListViewModel));
        list.FatherCollection = lots;
        typeof(BaseInnerEditableListViewModel<ProductionOrderRowLotModel, ProductionOrderRowLot>)
            .GetField("_dbContext", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(list, erp);

        list.UndoSplitCommand.Execute(lot);

        Assert.Equal(new[] { lot }, lots);
        Assert.Empty(lot.ChildrenProductionOrderRowLots);
        Assert.True(list.SplitCommand.CanExecute(lot));
        Assert.False(list.UndoSplitCommand.CanExecute(lot));
    }
}
