/*
 * Drives the container search list: it supplies the filter view model, the window that shows the
 * list, and the Add action. The filter view model is created on first use with BuildList as its
 * callback, so running a filter rebuilds the list. Adding opens a container add window whose
 * callback reports the new container's Id to AfterAdd and selects that Id.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Containers;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Containers
{
    public class ContainersDynaSearchListViewModel : BaseDynaSearchListViewModel<ContainerDynaSearchItem>
    {
        private ContainersDynaSearchFilterViewModel _filterViewModel;

        public override BaseDynaSearchFilterViewModel<ContainerDynaSearchItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    _filterViewModel = new ContainersDynaSearchFilterViewModel(BuildList);
                }
                return _filterViewModel;
            }
        }


        #region Constructors

        /// <summary>
        /// One constructor passes an id to the base along with the optional window; the other
        /// passes only the window.
        /// </summary>
        public ContainersDynaSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public ContainersDynaSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        #endregion Constructors

        #region Methods

        public override bool CanAdd(object param)
        {
            // Adding is allowed for any param.
            return true;
        }
        public override void Add(object param)
        {
            using (ContainerModel containerModel = new ContainerModel(new Container()))
            {
                WindowsManager.OpenWindow(new AddWindow(new ContainerAdd(containerModel)), "Containers.ContainerAdd.Title.Label", () =>
                {
                    // AfterAdd is optional; when it is null, only the selection step runs.
                    if (AfterAdd != null)
                    {
                        AfterAdd(containerModel.Entity.Id);
                    }
                    SetSelectedModel(containerModel.Entity.Id);
                });
            }
        }

        public override bool CanOpenWindow(ContainerDynaSearchItem searchItem)
        {
            // No search item opens its own window from this list.
            return false;
        }

        public override DynaSearchListWindow GetSearchListWindow()
        {
            // The list control binds to this view model, and each call wraps it in a new window.
            ContainersDynaSearchList ContainersSearchList = new ContainersDynaSearchList
            {
                DataContext = this
            };

            DynaSearchListWindow searchListWindow = new DynaSearchListWindow(ContainersSearchList);

            return searchListWindow;
        }
        #endregion Methods
    }
}
