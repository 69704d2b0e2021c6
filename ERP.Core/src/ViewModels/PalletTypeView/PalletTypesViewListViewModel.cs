/*
 * Backs the pallet types list: it loads PalletTypeItem rows with their detail items, opens add,
 * edit and view windows, and exports. The filter view model is created lazily with BuildList as
 * its callback, and the constructor calls BuildList to fill the list immediately. Export flattens
 * the loaded items into detail rows and hands them to PalletTypesViewExportViewModel inside a
 * dialog export window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PalletTypes;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.PalletTypeView
{
    public class PalletTypesViewListViewModel : BaseViewListViewModel<PalletTypeItem>
    {
        public PalletTypesViewFilterViewModel _palletTypesViewFilterViewModel { get; set; }
        public override BaseViewFilterViewModel<PalletTypeItem> FilterViewModel
        {
            get
            {
                if (_palletTypesViewFilterViewModel == null)
                {
                    // BuildList is passed as the Func<Task> callback, so the filter view model can
                    // trigger a rebuild of this list.
                    _palletTypesViewFilterViewModel = new PalletTypesViewFilterViewModel(BuildList);
                }
                return _palletTypesViewFilterViewModel;
            }
        }

        private List<string> _defaultIncludes { get; set; }
        public override List<string> DefaultIncludes
        {
            get
            {
                if (_defaultIncludes is null)
                {
                    // Asks for each pallet type's PalletTypeDetailItems to be loaded with it,
                    // since Export reads that collection on every item.
                    _defaultIncludes = new List<string>() { "PalletTypeDetailItems" };
                }
                return _defaultIncludes;
            }
        }

        public PalletTypesViewListViewModel()
        {
            // The task returned by BuildList is not awaited, so the constructor returns before
            // loading finishes.
            BuildList();
        }

        public override void Add(object param)
        {
            WindowsManager.OpenWindow(new AddWindow(new PalletTypeAdd(null, new PalletTypeModel(new Database.PalletType()))), "PalletType.PalletTypeAdd.Title.Label");
        }

        public override void Edit(PalletTypeItem viewItem)
        {
            // Edit and View open the same PalletTypeEdit control for the item's Id and differ only
            // in the window type and the title key.
            WindowsManager.OpenWindow(new EditWindow(new PalletTypeEdit(null, viewItem.Id)),
                     "PalletType.PalletTypeEdit.Title.Label");
        }

        public override void View(PalletTypeItem viewItem)
        {
            WindowsManager.OpenWindow(new ViewWindow(new PalletTypeEdit(null, viewItem.Id)),
                     "PalletType.PalletTypeView.Title.Label");
        }

        public override void Export()
        {
            // Each pallet type yields its detail items or, when it has none, a single new detail
            // item linked back to it, so every pallet type appears in the export. For example,
            // types with 3, 0 and 2 details give 3 + 1 + 2 = 6 rows.
            List<PalletTypeDetailItem> detailsList = ItemsCollection.SelectMany(x => x.PalletTypeDetailItems.Any() ? x.PalletTypeDetailItems : new PalletTypeDetailItem[] { new PalletTypeDetailItem
            {
                PalletTypeId = x.Id,
                PalletTypeItem = x,
            } }.AsEnumerable()).ToList();

            PalletTypesViewExportViewModel palletTypesViewExportViewModel = new PalletTypesViewExportViewModel(new System.Collections.ObjectModel.ObservableCollection<PalletTypeDetailItem>(detailsList));
            // The page limit is set to the total number of rows built above.
            palletTypesViewExportViewModel.PageLimit = detailsList.Count;
            BaseViewExportWindow baseViewExportWindow = new BaseViewExportWindow(palletTypesViewExportViewModel);
            WindowsManager.OpenWindowDialog(baseViewExportWindow, Window, "EXPORT EXCEL");

        }
    }
}
