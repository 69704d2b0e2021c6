using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PurchaseRequests;
using ERP.Database;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// Moving a purchase order row across the gap a deleted row left, the product stock command of the
/// purchase request builder while no product is given, and a province's regions when its country
/// is changed and changed back. The view models are made without their constructors, which open
/// windows and load the screen.
/// </summary>
[Collection(nameof(Databases))]
public class PurchaseRowsAndProvinceRegionsTests
{
    private static T Uninitialized<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));

    [Fact]
    public void APurchaseOrderRowMovesDownAndBackUpAcrossAGapInTheRowNumbers()
    {
        var first = new PurchaseOrderRow { Id = 1, RowNumber = 1 };
        var last = new PurchaseOrderRow { Id = 3, RowNumber = 3 };
        var list = Uninitialized<PurchaseOrderRowsInnerEditableListViewModel>();
        list.FatherCollection = new ObservableCollection<PurchaseOrderRow> { first, last };
        var model = Uninitialized<PurchaseOrderRowModel>();
        model.Entity = first;
        list.SelectedModel = model;

        list.MoveDownCommand.Execute(null);
        Assert.Equal((3, 1), (first.RowNumber, last.RowNumber));

        list.MoveUpCommand.Execute(null);
        Assert.Equal((1, 3), (first.RowNumber, last.RowNumber));
    }

    [Fact]
    public void TheProductStockCommandIsOffWithoutAProductAndOnWithOne()
    {
        var builder = Uninitialized<PurchaseRequestsBuilderViewModel>();

        Assert.False(builder.OpenProductStockCommand.CanExecute(null));
        Assert.True(builder.OpenProductStockCommand.CanExecute(5));
    }

    [Fact]
    public void AProvinceListsTheRegionsOfItsFirstCountryAgainWhenThatCountryIsPickedBack()
    {
        using var erp = NewErp();
        var north = erp.Regions.Add(new Region { Name = "North", CountryId = 1 });
        erp.Regions.Add(new Region { Name = "South", CountryId = 2 });
        erp.SaveChanges();
        var model = Uninitialized<ProvinceModel>();
        model.Entity = new Province { Region = north };
        var province = Uninitialized<ProvinceEditViewModel>();
        province.Model = model;

        province.LoadedCountryId = 1;
        Assert.Equal(new[] { "North" }, province.RegionComboItems.Values);
        province.LoadedCountryId = 2;
        Assert.Equal(new[] { "South" }, province.RegionComboItems.Values);
        province.LoadedCountryId = 1;

        Assert.Equal(new[] { "North" }, province.RegionComboItems.Values);
    }
}
