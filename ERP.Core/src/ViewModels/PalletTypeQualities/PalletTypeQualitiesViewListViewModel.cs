/*
 * Drives a list of pallet type qualities. Construction turns off the Excel export permission,
 * attaches an export view model to the shared item collection and then builds the list. The filter
 * view model is created lazily with BuildList as its callback, so filtering reruns the same list
 * build. Add, Edit and View each open a window through WindowsManager: Add with a fresh empty
 * entity, and Edit and View with the edit control loaded by the item's Id.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PalletTypeQualities;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.PalletTypeQualities;

public class PalletTypeQualitiesViewListViewModel : BaseViewListViewModel<PalletTypeQualityItem>
{
    private PalletTypeQualitiesFilterViewModel _PalletTypeQualitiesFilterViewModel;

    public override BaseViewFilterViewModel<PalletTypeQualityItem> FilterViewModel
    {
        get
        {
            // Created on first access and then reused, so every caller shares one filter instance
            // and its state.
            if (_PalletTypeQualitiesFilterViewModel is null)
            {
                _PalletTypeQualitiesFilterViewModel = new PalletTypeQualitiesFilterViewModel(BuildList);
            }

            return _PalletTypeQualitiesFilterViewModel;
        }
    }

    public override void Add(object param)
    {
        WindowsManager.OpenWindow(new AddWindow(new PalletTypeQualityAdd(null, new PalletTypeQualityModel(new PalletTypeQuality()))), "PalletTypeQualities.PalletTypeQualityAdd.Title.Label");
    }

    public override void Edit(PalletTypeQualityItem palletTypeQualityItem)
    {
        WindowsManager.OpenWindow(new EditWindow(new PalletTypeQualityEdit(null, palletTypeQualityItem.Id)), "PalletTypeQualities.PalletTypeQualityEdit.Title.Label");
    }

    public override void View(PalletTypeQualityItem palletTypeQualityItem)
    {
        WindowsManager.OpenWindow(new ViewWindow(new PalletTypeQualityEdit(null, palletTypeQualityItem.Id)), "PalletTypeQualities.PalletTypeQualityView.Title.Label");
    }

    public PalletTypeQualitiesViewListViewModel()
    {
        CanExportExcelPermission = false;
        BaseViewExportViewModel = new PalletTypeQualityViewExportViewModel(ItemsCollection);
        BuildList();
    }
}
