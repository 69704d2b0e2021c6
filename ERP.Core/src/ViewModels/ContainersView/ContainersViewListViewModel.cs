/*
 * Drives the containers list screen. Rows of ContainerItem are loaded through the inherited
 * BuildList, and the filter view model calls BuildList again whenever it filters. Commands open
 * add and edit windows and a ContainersManager window. Move and open both take the rows currently
 * marked IsSelected and pass them to a ContainersManager in Transfer or Open mode, inside a
 * maximized child window. Their callback clears ViewsDbContext before starting BuildList again.
 * Controls, include paths, the filter and the commands are created on first access and cached in
 * their fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ContainersView;
using ERP.Core.UserControls.Containers;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.Containers;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;

namespace ERP.Core.ViewModels.ContainersView
{
    public class ContainersViewListViewModel: BaseViewListViewModel<ContainerItem>
    {
        #region Attributes

        /// <summary>
        /// Created by the getter on first read. A value assigned through the setter replaces it and
        /// notifies bindings.
        /// </summary>
        private UserControl _editableListSelectableActions;
        private List<string> _defaultIncludes;
        public ContainersViewFilterViewModel _salesCatalogRowsViewFilterViewModel;
        private DelegateCommand _moveContainersDelegateCommand;
        private DelegateCommand _openContainersDelegateCommand;
        private DelegateCommand _returnContainersDelegateCommand;

        #endregion
        #region Properties

        public override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    _editableListSelectableActions = new ContainersEditableListSelectableActions();
                }

                return _editableListSelectableActions;
            }
            set
            {
                _editableListSelectableActions = value;

                NotifyPropertyChanged("EditableListSelectableActions");
            }
        }

        public override List<string> DefaultIncludes
        {
            get
            {
                // Built once and then reused; it holds the single include path this list asks for,
                // ProductTransactionsContainerItems.
                if (_defaultIncludes == null)
                {
                    _defaultIncludes = new List<string>
                    {
                        "ProductTransactionsContainerItems"
                    };
                }

                return _defaultIncludes;
            }
        }

        public override BaseViewFilterViewModel<ContainerItem> FilterViewModel
        {
            get
            {
                if (_salesCatalogRowsViewFilterViewModel == null)
                {
                    // The filter's callback awaits BuildList, so each filter change reloads the
                    // list through the same call the constructor starts.
                    _salesCatalogRowsViewFilterViewModel = new ContainersViewFilterViewModel(async () => { await BuildList(); });
                }

                return _salesCatalogRowsViewFilterViewModel;
            }

        }
        public DelegateCommand MoveContainersDelegateCommand
        {
            get
            {
                if (_moveContainersDelegateCommand == null)
                {
                    // The command lambdas ignore their parameter; each action reads the selection
                    // from ItemsCollection instead.
                    _moveContainersDelegateCommand = new DelegateCommand((param) => { MoveContainers(); });
                }

                return _moveContainersDelegateCommand;
            }
        }
        public DelegateCommand OpenContainersDelegateCommand
        {
            get
            {
                if (_openContainersDelegateCommand == null)
                {
                    _openContainersDelegateCommand = new DelegateCommand((param) => { OpenContainers(); });
                }

                return _openContainersDelegateCommand;
            }
        }

        public DelegateCommand ReturnContainersDelegateCommand
        {
            get
            {
                if (_returnContainersDelegateCommand == null)
                {
                    _returnContainersDelegateCommand = new DelegateCommand((param) => { ReturnContainers(); });
                }

                return _returnContainersDelegateCommand;
            }
        }
        #endregion

        #region Constructor

        public ContainersViewListViewModel()
        {
            // not awaiting this, because the control needs to be loaded fast. we execute build list async

            #pragma warning disable 4014
            BuildList();
            #pragma warning restore 4014
        }
        #endregion

        public override void Add(object param)
        {
            // A fresh, empty Container is wrapped in a ContainerModel, so the add control starts
            // from a new entity.
            var window = new AddWindow(new ContainerAdd(new ContainerModel(new Container())));
            WindowsManager.OpenWindow(window, "Containers.ContainerAdd.Title.Label");
        }

        public override void Edit(ContainerItem viewItem)
        {
            // Only the row's Id is handed to the edit control, not the list row object itself.
            var window = new EditWindow(new ContainerEdit(viewItem.Id));
            WindowsManager.OpenWindow(window, "Containers.ContainerEdit.Title.Label");
        }

        public void MoveContainers()
        {
            // ToList takes a snapshot of the selection, so toggling IsSelected later does not
            // change what the manager received. With no rows selected, an empty list is passed.
            var selectedContainers = ItemsCollection.Where(x => x.IsSelected).ToList();
            // Manual sizing together with the maximized state keeps the content from dictating the
            // window size.
            var child = new Child(new ContainersManager(selectedContainers, ContainerManagementMode.Transfer))
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            };

            WindowsManager.OpenWindow(child, string.Empty, () =>
            {
                ViewsDbContext = null;

                // ReSharper disable once PossibleNullReferenceException
                #pragma warning disable 4014
                BuildList();
                #pragma warning restore 4014
            });
        }

        public void OpenContainers()
        {
            var selectedContainers = ItemsCollection.Where(x => x.IsSelected).ToList();
            // Same flow as MoveContainers, except that the manager is created in Open mode.
            var child = new Child(new ContainersManager(selectedContainers, ContainerManagementMode.Open))
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            };

            WindowsManager.OpenWindow(child, string.Empty, () =>
            {
                ViewsDbContext = null;

                // ReSharper disable once PossibleNullReferenceException
                #pragma warning disable 4014
                BuildList();
                #pragma warning restore 4014
            });
        }

        public void ReturnContainers()
        {
        }
    }
}
