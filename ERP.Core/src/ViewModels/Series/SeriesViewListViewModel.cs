/*
 * Drives the series list screen. The constructor sets up an export view model over ItemsCollection
 * and fills the list at once. The filter view model is created on first access with BuildList as
 * its callback, so filtering refills the same list. Add and Edit open windows through
 * WindowsManager, passing a resource key for each title.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Series;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Series
{
    public class SeriesViewListViewModel : BaseViewListViewModel<SeriesItem>
    {
        /// <summary>
        /// Backs FilterViewModel and stays null until that property is first read.
        /// </summary>
        public SeriesViewFilterViewModel _SeriesViewFilterViewModel;

        public override BaseViewFilterViewModel<SeriesItem> FilterViewModel 
        {
            get
            {
                if (_SeriesViewFilterViewModel == null)
                    _SeriesViewFilterViewModel = new SeriesViewFilterViewModel(new Func<Task>(BuildList));
                return _SeriesViewFilterViewModel;
            }
        }

        public SeriesViewListViewModel()
        {
            BaseViewExportViewModel = new SeriesViewExportViewModel(ItemsCollection);
            // The returned Task is not awaited, so the constructor can return before the list is
            // filled.
            BuildList();
        }       
        /// <summary>
        /// Add wraps a newly constructed, unsaved Series entity, while Edit passes only the item's
        /// Id to the edit control.
        /// </summary>
        public override void Add(object param) => WindowsManager.OpenWindow(new Core.UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new SeriesAdd(new SeriesModel(new global::ERP.Database.Series())), false), "Series.SeriesAdd.Title.Label");
        public override void Edit(SeriesItem viewItem) => WindowsManager.OpenWindow(new Core.UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(new SeriesEdit(viewItem.Id), false), "Series.SeriesEdit.Title.Label");
    }
}
