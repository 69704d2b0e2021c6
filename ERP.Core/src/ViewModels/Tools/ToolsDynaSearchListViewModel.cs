/*
 * Drives the tool search list. It exposes a filter view model, created on first read, whose
 * callback is BuildList, and it wraps a ToolsDynaSearchList control bound to itself in a
 * DynaSearchListWindow. CanOpenWindow returns false and Add is empty, so the list offers neither
 * opening an item nor adding one.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.Tools
{
    public class ToolsDynaSearchListViewModel : BaseDynaSearchListViewModel<ToolDynaSearchItem>
    {
        #region Private attributes
        private ToolsDynaSearchListFilterViewModel _filterViewModel;
        #endregion

        #region Public properties
        public override Base.BaseDynaSearchFilterViewModel<ToolDynaSearchItem> FilterViewModel 
        { 
            get
            {
                if (_filterViewModel == null)
                {
                    // BuildList is the filter callback, so when the filter view model invokes it,
                    // the list is rebuilt with the current filter.
                    _filterViewModel = new ToolsDynaSearchListFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Both constructors forward the optional window and true to the base; this one also
        /// forwards an id.
        /// </summary>
        public ToolsDynaSearchListViewModel(int id, ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(id, dynaWindow, true) { }
        public ToolsDynaSearchListViewModel(UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null) : base(dynaWindow, true) { }
        #endregion
        #region Public methods
        public override UserControls.ApplicationFunctionalities.Templates.Windows.DynaSearchListWindow GetSearchListWindow()
        {
            // The control gets this view model as its DataContext, so its bindings read this
            // list's items and filter.
            return new UserControls.ApplicationFunctionalities.Templates.Windows.DynaSearchListWindow(new ERP.Core.UserControls.Tools.ToolsDynaSearchList { DataContext = this });
        }
        public override bool CanOpenWindow(ToolDynaSearchItem searchItem)
        {
            // Returning false for every item means no tool can be opened from this search list.
            return false;
        }
        public override void Add(object param) { }
        #endregion
    }
}
