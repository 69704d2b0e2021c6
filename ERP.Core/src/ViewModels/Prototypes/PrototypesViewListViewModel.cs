/*
 * Backs a list of prototype items and opens the related windows for them. The constructor sets the
 * default sort, builds the export view model from the item collection and loads the list. Add,
 * Edit and the static GetViewWindow all open a maximized PrototypeHistory window; Add and Edit
 * rebuild the list through a callback. Edit also attaches a closing handler that finishes pending
 * detail work before the window closes. A command opens the BOM whose code is passed as its
 * parameter.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.UserControls.Prototypes;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.Prototypes
{
    public class PrototypesViewListViewModel : BaseViewListViewModel<PrototypeItem>
    {
        /// <summary>
        /// Created on first access and given BuildList, so a filter change can reload the list.
        /// </summary>
        public PrototypesViewFilterViewModel _PrototypesViewFilterViewModel;

        private DelegateCommand _openBomCommand;

        public override BaseViewFilterViewModel<PrototypeItem> FilterViewModel
        {
            get
            {
                if (_PrototypesViewFilterViewModel == null) _PrototypesViewFilterViewModel = new PrototypesViewFilterViewModel(BuildList);
                return _PrototypesViewFilterViewModel;
            }
        }

        /// <summary>
        /// Passed to OpenWindow as the closing handler for windows opened by Edit.
        /// </summary>
        private CancelEventHandler _onPrototypeCloseCallback { get; set; }

        public PrototypesViewListViewModel() : base()
        {
            // Newest updates come first unless another order is chosen.
            DefaultOrderExpressions.Add(new OrderExpression("LastUpdate", OrderMode.DESC));
            BaseViewExportViewModel = new PrototypesViewExportViewModel(ItemsCollection);
            BuildList();
            _onPrototypeCloseCallback = _onPrototypeClose;
        }

        public DelegateCommand OpenBomCommand
        {
            get
            {
                if (_openBomCommand == null) _openBomCommand = new DelegateCommand(param => OpenBom(param), param => CanOpenBom(param));

                return _openBomCommand;
            }
        }

        /// <summary>
        /// True only for a non-empty string that matches an existing BOM code; each call queries
        /// the database.
        /// </summary>
        public bool CanOpenBom(object param)
        {
            if (param != null)
            {
                if (param is string bomCode && !String.IsNullOrEmpty(bomCode))
                {
                    return DbContext.Boms.Where(x => x.Code == bomCode).Any();
                }
            }

            return false;
        }

        public void OpenBom(object param)
        {
            var bomCode = param as string;
            // An unknown or non-string parameter gives null, and nothing opens.
            Database.Bom bom = DbContext.Boms.Where(x => x.Code == bomCode).FirstOrDefault();
            if (bom != null)
            {
                BomsViewListViewModel.OpenEditWindow(bom.Id, bom.Type, null, null);
            }
        }

        public override Task OnValidationTickElapsed()
        {
            // Enablement depends on database contents, so it is re-evaluated on every validation
            // tick.
            OpenBomCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Id 0 opens the history for a new prototype; no closing handler is attached here.
        /// </summary>
        public override async void Add(object param)
        {
            WindowsManager.OpenWindow
            (
                new Child(new PrototypeHistory(0)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual },
                "Entities.Prototype.Properties.History.Label", async () => await BuildList()
            );
        }

        public override void Edit(PrototypeItem PrototypeItem)
        {
            var prototypeWindow = new Child(new PrototypeHistory(PrototypeItem.Id)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
            WindowsManager.OpenWindow(prototypeWindow, "Entities.Prototype.Properties.History.Label", () => BuildList(), _onPrototypeCloseCallback);
        }

        /// <summary>
        /// With no detail content the close goes ahead. Otherwise the close is cancelled, the
        /// history view model runs its auto action, this view model's contexts are cleared and the
        /// history model is disposed, then the window is closed again.
        /// </summary>
        private async void _onPrototypeClose(object sender, CancelEventArgs e)
        {
            Child window = sender as Child;
            var prototypeHistoryViewModel = window.DataContext as PrototypeHistoryViewModel;

            if (prototypeHistoryViewModel.DetailContent != null)
            {
                e.Cancel = true;
                await Task.Delay(200);
                prototypeHistoryViewModel.Window = Window;
                await prototypeHistoryViewModel.SetAutoAction(true);
                DbContext = null;
                ViewsDbContext = null;
                prototypeHistoryViewModel.Dispose();
                // Removed first so that the Close below does not run this handler again and cancel
                // once more.
                window.Closing -= _onPrototypeClose;
                window.Close();
            }
        }

        /// <summary>
        /// Shows the same list in its own window, with no refresh callback.
        /// </summary>
        public override void Undock(object param)
        {
            WindowsManager.OpenWindow
            (
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PrototypesViewList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual },
                "Views.MainWindow.Menu.Items.Prototypes.Text"
            );
        }

        /// <summary>
        /// Builds the window but does not open it.
        /// </summary>
        public static DynaWindow GetViewWindow(int id)
        {
            return new Child(new PrototypeHistory(id)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
        }
    }
}
