/*
 * Backs the paper types list: it loads PaperTypeItem rows with their product range items, sorted
 * by code, opens add, edit and view windows, and exports. The filter view model is created on
 * first access with BuildList as its callback. Export flattens all loaded product range rows into
 * a PaperTypesViewExportViewModel and shows it in a dialog export window inside a using block.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PaperTypes;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.PaperTypesView
{
    public class PaperTypesViewListViewModel : BaseViewListViewModel<PaperTypeItem>
    {
        public PaperTypesViewFilterViewModel _palletTypesViewFilterViewModel { get; set; }
        private List<string> _defaultIncludes { get; set; }

        public override BaseViewFilterViewModel<PaperTypeItem> FilterViewModel
        {
            get
            {
                if (_palletTypesViewFilterViewModel == null)
                {
                    // BuildList becomes the filter callback, so the filter view model can rebuild
                    // this list.
                    _palletTypesViewFilterViewModel = new PaperTypesViewFilterViewModel(BuildList);
                }
                return _palletTypesViewFilterViewModel;
            }
        }

        public override List<string> DefaultIncludes
        {
            get
            {
                if (_defaultIncludes is null)
                {
                    // Loads each paper type's PaperTypeProductRangeItems with it, since Export
                    // flattens that collection.
                    _defaultIncludes = new List<string>() { "PaperTypeProductRangeItems" };
                }
                return _defaultIncludes;
            }
        }

        public PaperTypesViewListViewModel()
        {
            // The Code ascending order is added before the first BuildList, so the initial load is
            // already sorted by code.
            DefaultOrderExpressions.Add(new OrderExpression("Code", OrderMode.ASC));
            BuildList();
        }

        public override void Add(object param)
        {
            WindowsManager.OpenWindow(new AddWindow(new PaperTypeAdd(null, new PaperTypeModel(new Database.PaperType()))), "PaperTypes.PaperTypeAdd.Title.Label");
        }

        /// <summary>
        /// Edit and View open the same PaperTypeEdit control for the item's Id and differ only in
        /// the window type and the title key.
        /// </summary>
        public override void Edit(PaperTypeItem paperTypeItem)
        {
            WindowsManager.OpenWindow(new EditWindow(new PaperTypeEdit(null, paperTypeItem.Id)),
                     "PaperTypes.PaperTypeEdit.Title.Label");
        }

        public override void View(PaperTypeItem paperTypeItem)
        {
            WindowsManager.OpenWindow(new ViewWindow(new PaperTypeEdit(null, paperTypeItem.Id)),
                     "PaperTypes.PaperTypeView.Title.Label");
        }

        public override void Export()
        {
            // Only product range rows are exported, so a paper type with no product ranges adds no
            // row, unlike the pallet types export, which creates a row for such an item. The
            // export view model is disposed when the using block ends, after OpenWindowDialog
            // returns.
            using (PaperTypesViewExportViewModel paperTypesViewExportViewModel = new PaperTypesViewExportViewModel(new System.Collections.ObjectModel.ObservableCollection<PaperTypeProductRangeItem>(ItemsCollection.SelectMany(x => x.PaperTypeProductRangeItems).ToList())))
            {
                // The page limit equals the number of flattened rows, counted by running the same
                // SelectMany a second time.
                paperTypesViewExportViewModel.PageLimit = ItemsCollection.SelectMany(x => x.PaperTypeProductRangeItems).Count();
                BaseViewExportWindow baseViewExportWindow = new BaseViewExportWindow(paperTypesViewExportViewModel);
                WindowsManager.OpenWindowDialog(baseViewExportWindow, Window, "EXPORT EXCEL");
            }
        }
    }
}
