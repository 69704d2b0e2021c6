/*
 * Backs the BOM projects list screen. It loads BomProjectItem rows with a descending Date ordering
 * and gives the filter view model BuildList as its refresh callback. It opens add, edit and
 * undocked windows for projects. Each row can also jump to its bill of materials through
 * OpenBomCommand, whose enabled state checks the database for the given code and is refreshed on
 * every validation tick.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BomProjects;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels.BomProjects
{
    public class BomProjectsEditableListViewModel : BaseViewListViewModel<BomProjectItem>
    {
        public BomProjectsViewFilterViewModel _BomProjectsViewFilterViewModel;
        private DelegateCommand _openBomCommand;

        public override BaseViewFilterViewModel<BomProjectItem> FilterViewModel
        {
            get
            {
                // Created lazily, once. The callback passed in is BuildList, so the filter view
                // model refreshes this list.
                if (_BomProjectsViewFilterViewModel == null)
                    _BomProjectsViewFilterViewModel = new BomProjectsViewFilterViewModel(() => BuildList());
                return _BomProjectsViewFilterViewModel;
            }
        }

        private CancelEventHandler _onPrototypeCloseCallback { get; set; }

        public BomProjectsEditableListViewModel() : base()
        {
            // Registers the descending Date ordering before the constructor's first BuildList
            // call.
            DefaultOrderExpressions.Add(new OrderExpression("Date", OrderMode.DESC));
            BuildList();
        }

        #region Public Events

        public DelegateCommand OpenBomCommand
        {
            get
            {
                if (_openBomCommand == null)
                    _openBomCommand = new DelegateCommand(param => this.OpenBom(param), param => this.CanOpenBom(param));
                return _openBomCommand;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns true only when the parameter is a non-empty string that matches the Code of at
        /// least one Bom. A non-string parameter becomes null through the as cast and yields false.
        /// </summary>
        public bool CanOpenBom(object param)
        {
            if (param != null)
            {
                var bomCode = param as string;
                if (!String.IsNullOrEmpty(bomCode))
                {
                    // Runs a database existence query each time it is evaluated, which happens on
                    // every validation tick.
                    return DbContext.Boms.Where(x => x.Code == bomCode).Any();
                }
            }

            return false;
        }
        public void OpenBom(object param)
        {
            var bomCode = param as string;
            // If several Boms share the code, the first one returned is opened. An unmatched or
            // non-string parameter leaves bom null, and nothing opens.
            var bom = DbContext.Boms.Where(x => x.Code == bomCode).FirstOrDefault();

            if (bom != null)
            {
                // Delegates to the BOM list's static editor opener, passing both the Id and the
                // Type of the found Bom.
                BomsViewListViewModel.OpenEditWindow(bom.Id, bom.Type);
            }
        }

        public override Task OnValidationTickElapsed()
        {
            // Refreshes the open-BOM command state before the base tick logic runs.
            OpenBomCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public override async void Add(object param)
        {
            // Id 0 opens the project editor for a new record, whereas Edit passes the selected
            // item's Id.
            WindowsManager.OpenWindow(new AddWindow(new BomProjectEdit(0))
            {
                SizeToContent = System.Windows.SizeToContent.Manual,
                WindowState = WindowState.Maximized,

            }, "Entities.BomProjects.Properties.Project.Label");
        }

        public override void Edit(BomProjectItem Item)
        {
            WindowsManager.OpenWindow(
                new EditWindow(new BomProjectEdit(Item.Id))
                {
                    SizeToContent = System.Windows.SizeToContent.Manual,
                    WindowState = WindowState.Maximized,
                }, "Entities.BomProjects.Properties.Project.Label");
        }

        public override void Undock(object param)
        {
            // Opens a separate maximized window hosting a new BomProjectsViewList instance rather
            // than this one.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new BomProjectsViewList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual,

            }, "Views.MainWindow.Menu.Items.BomProject.Text");
        }

        #endregion
    }
}
