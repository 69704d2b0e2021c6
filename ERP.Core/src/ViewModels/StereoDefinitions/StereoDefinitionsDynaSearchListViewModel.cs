/*
 * Provides the search list for stereo definition items. It lazily builds a filter view model that
 * is handed BuildList, creates a DynaSearchListWindow whose list control is bound to this view
 * model, and leaves initialization to the base class.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.StereoDefinitions;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.StereoDefinitions
{
    public class StereoDefinitionsDynaSearchListViewModel : BaseDynaSearchListViewModel<StereoDefinitionDynaSearchItem>
    {
        public override BaseDynaSearchFilterViewModel<StereoDefinitionDynaSearchItem> FilterViewModel 
        { 
            get 
            {
                // The filter is created on first read only and then cached, so every later read
                // returns the same instance. BuildList is passed in so the filter can rebuild the
                // list.
                if (_filterViewModel == null)
                {
                    _filterViewModel = new StereoDefinitionsDynaSearchListFilterViewModel(BuildList);
                }

                return _filterViewModel;
            }
        }
        private StereoDefinitionsDynaSearchListFilterViewModel _filterViewModel;

        public StereoDefinitionsDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
            
        }

        public StereoDefinitionsDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow, true)
        {

        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            // The list control's DataContext is this instance, so its bindings resolve against
            // this view model and its FilterViewModel.
            return new DynaSearchListWindow(
                new StereoDefinitionsDynaSearchList()
                {
                    DataContext = this
                });
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            base.InitializeViewModel(shouldLoadAdvancedFilters);
        }

        public override bool CanOpenWindow(StereoDefinitionDynaSearchItem searchItem)
        {
            // Returns false for every item, whatever its contents.
            return false;
        }

        public override void Add(object param)
        {

        }
    }
}
