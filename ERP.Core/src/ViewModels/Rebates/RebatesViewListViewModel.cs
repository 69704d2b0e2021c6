/*
 * Drives the rebates list view: it loads the list on construction, creates its actions control and
 * filter view model on first access, and opens separate windows for adding, editing, duplicating,
 * undocking and recalculating rebates. The filter view model and the recalculator window both
 * receive BuildList as a callback, so either can cause the list to reload. Duplication is switched
 * on in the constructor, while export is switched off.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Rebates;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.RebatesViews;
using ERP.Database.Views;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Rebates
{
    [SuppressMessage("Minor Code Smell", "S101:Types should be named in PascalCase", Justification = "Third party convention.")]
    public class RebatesViewListViewModel : BaseViewListViewModel<RebateItem>
    {
        public override UserControl EditableListActions
        {
            get
            {
                // The control is created on first read when none was assigned; a later set
                // replaces it and raises the change notification.
                if (_editableListActions == null)
                {
                    _editableListActions = new RebatesViewListActions();
                }

                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged("EditableListActions");
            }
        }

        private UserControl _editableListActions;

        public RebatesViewFilterViewModel _rebatesViewFilterViewModel;
        public override BaseViewFilterViewModel<RebateItem> FilterViewModel
        {
            get
            {
                // This is built once, with BuildList as its callback; having no setter, the
                // instance lasts as long as this view model.
                if (_rebatesViewFilterViewModel == null)
                {
                    _rebatesViewFilterViewModel = new RebatesViewFilterViewModel(BuildList);
                }

                return _rebatesViewFilterViewModel;
            }
        }

        private DelegateCommand _openRebatesRecalculatorCommand;
        public DelegateCommand OpenRebatesRecalculatorCommand
        {
            get
            {
                if (_openRebatesRecalculatorCommand == null)
                {
                    // The command is built once on first read; both delegates call the public
                    // methods below, and since the can-execute method returns true, the command is
                    // always enabled.
                    _openRebatesRecalculatorCommand = new DelegateCommand(param =>
                    {
                        OpenRebatesRecalculator();
                    }, param =>
                    {
                        return CanOpenRebatesRecalculator();
                    });
                }
                return _openRebatesRecalculatorCommand;
            }

            set
            {
                _openRebatesRecalculatorCommand = value;
                NotifyPropertyChanged("OpenRebatesRecalculatorCommand");
            }
        }

        public RebatesViewListViewModel()
        {
            // Duplication is enabled for this list, and the rows are loaded straight away.
            IsDuplicationEnabled = true;
            BuildList();
        }

        public override Task OnValidationTickElapsed()
        {
            return base.OnValidationTickElapsed();
        }

        public override void Add(object param)
        {
            // A new, empty Database.Rebate is wrapped in a model for the add form; the window
            // opens maximized with manual sizing and takes its title from a resource key.
            WindowsManager.OpenWindow(new AddWindow(new RebateAdd(new RebateModel(new Database.Rebate())), false)
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            }, "Rebates.RebateAdd.Title.Label");
        }

        public override void Edit(RebateItem rebateItem)
        {
            // The edit control receives only the id of the selected row, not the row itself.
            WindowsManager.OpenWindow(new EditWindow(new RebateEdit(rebateItem.Id), false)
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            }, "Rebates.RebateEdit.Title.Label");
        }

        public override void Undock(object param)
        {
            // A fresh RebatesViewList is opened inside a child window instead of moving this
            // instance.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new RebatesViewList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Rebates.Text");
        }

        public override bool CanExport()
        {
            return false;
        }

        public bool CanOpenRebatesRecalculator()
        {
            return true;
        }

        public void OpenRebatesRecalculator()
        {
            // The recalculator gets this view model's DbContext, and its window is fixed at 1000
            // by 800 and centred on the screen.
            SolmelioWindow window = new Child(new RebatesRecalculator(DbContext));
            window.SetStaticDimensions(1000, 800);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The callback given to OpenWindow rebuilds the list, so the results of a
            // recalculation can appear here.
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.RebatesRecalc.Text", () =>
            {
                BuildList();
            });
        }

        public override void Duplicate(int id)
        {
            // The source is loaded with DefaultIncludes and disposed when the using block ends,
            // after the add window is opened; the duplicate is wrapped in a separate model that is
            // handed to the add form and not disposed here.
            using (RebateModel sourceRebate = new RebateModel(id, base.DbContext, RebateModel.DefaultIncludes))
            {
                RebateModel newRebate = new RebateModel(sourceRebate.Duplicate(DbContext));

                WindowsManager.OpenWindow(new AddWindow(new RebateAdd(newRebate), false)
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                }, "Rebates.RebateAdd.Title.Label");
            }
        }
    }
}
