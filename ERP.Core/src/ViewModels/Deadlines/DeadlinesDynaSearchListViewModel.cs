using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Deadlines;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using System.Data.Entity;
using ERP.Core.Models;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels.Deadlines
{  
    public class DeadlinesDynaSearchListViewModel : BaseDynaSearchListViewModel<DeadlineDynaSearchItem>
    {
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        private DeadlinesDynaSearchFilterViewModel _filterViewModel;
        /// <summary>
        /// View model filter of the deadlines search list
        /// </summary>
        public override BaseDynaSearchFilterViewModel<DeadlineDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    // BuildList is passed as the filter callback, so applying the filter rebuilds
                    // this list.
                    _filterViewModel =
                    new DeadlinesDynaSearchFilterViewModel(BuildList);
                }

                return _filterViewModel;
            }
        }

        /// <summary>
        /// Constructor of the DeadlinesDynaSearchListViewModel view model
        /// </summary>
        public DeadlinesDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        /// <summary>
        /// Constructor of the DeadlinesDynaSearchListViewModel view model
        /// </summary>
        public DeadlinesDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        /// <summary>
        /// Return a new dyna search list window
        /// </summary>
        public override DynaSearchListWindow GetSearchListWindow()
        {
            // The list control shares this view model as its DataContext, so its bindings read the
            // same state.
            return new DynaSearchListWindow(new DeadlinesDynaSearchList() { DataContext = this });
        }

        /// <summary>
        /// Left empty, so the shouldLoadAdvancedFilters flag has no effect for deadlines.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
        }

        /// <summary>
        /// Whether a detail window can be opened for the selected item
        /// </summary>
        /// <param name="searchItem"></param>
        public override bool CanOpenWindow(DeadlineDynaSearchItem searchItem)
        {
            // Always false, so no detail window opens from this list.
            return false;
        }

        /// <summary>
        /// Add a new deadline
        /// </summary>
        public override void Add(object param)
        {
            // The model is disposed when the using block ends, which can come before the window's
            // callback runs.
            using (DeadlineModel deadline = new DeadlineModel(new Deadline()))
            {
                WindowsManager.OpenWindow(new AddWindow(new DeadlineAdd(null, deadline)), "Deadlines.DeadlineAdd.Title.Label", () =>
                {
                    // Runs when the add window finishes; listeners get the new deadline's id
                    // first, then the list selects it.
                    AfterAdd?.Invoke(deadline.Entity.Id);
                    SetSelectedModel(deadline.Entity.Id);
                });
            }
        }
    }
}
