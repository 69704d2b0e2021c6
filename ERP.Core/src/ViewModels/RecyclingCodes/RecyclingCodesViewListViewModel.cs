/*
 * Drives the list of recycling codes. The constructor loads the list at once, and the filter view
 * model is created on first use with BuildList as its callback. Add, Edit and View open centered,
 * non-modal windows whose controls get null as their first argument. Add rebuilds the whole list
 * after its window closes, because a new row has to appear. Edit refreshes only the edited row.
 * View passes no callback, since it changes nothing.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.RecyclingCodes;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System.Data.Entity;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.RecyclingCodes
{
    public class RecyclingCodesViewListViewModel : BaseViewListViewModel<RecyclingCodeItem>
    {
        private RecyclingCodesViewFilterViewModel _RecyclingCodesViewFilterViewModel;

        public override BaseViewFilterViewModel<RecyclingCodeItem> FilterViewModel
        {
            get
            {
                // Created once. Passing BuildList makes filter changes rebuild this list.
                if (_RecyclingCodesViewFilterViewModel == null)
                {
                    _RecyclingCodesViewFilterViewModel = new RecyclingCodesViewFilterViewModel(BuildList);
                }
                return _RecyclingCodesViewFilterViewModel;
            }
        }

        public RecyclingCodesViewListViewModel()
        {
            // The list is filled as soon as the view model exists, before any filter is applied.
            BuildList();
        }

        public override void Add(object param)
        {
            AddWindow wnd = new AddWindow(new RecyclingCodeAdd(null, new RecyclingCodeModel(new Database.RecyclingCode())), false)
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen
            };
            // The callback rebuilds the whole list so a newly added code shows up.
            WindowsManager.OpenWindow(wnd, "RecyclingCode.RecyclingCodeAdd.Title.Label", () => { BuildList(); });
        }

        public override void Edit(RecyclingCodeItem viewItem)
        {
            EditWindow wnd = new EditWindow(new RecyclingCodeEdit(null, viewItem.Id), false)
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen
            };
            // Only the edited row is refreshed, which avoids reloading the whole list for a single
            // change.
            WindowsManager.OpenWindow(wnd, "RecyclingCode.RecyclingCodeEdit.Title.Label", () => { RefreshItem(viewItem); });
        }

        public override void View(RecyclingCodeItem viewItem)
        {
            ViewWindow wnd = new ViewWindow(new RecyclingCodeEdit(null, viewItem.Id), false)
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen
            };
            // No close callback is passed, because a read-only window cannot change the data.
            WindowsManager.OpenWindow(wnd, "RecyclingCode.RecyclingCodeView.Title.Label");
        }
    }
}
