/*
 * Drives the machines list view. It lazily creates the filter view model with BuildList as its
 * callback and attaches an export view model to ItemsCollection. It builds the list once on
 * construction and opens maximized windows to add, edit or undock the list.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Machines;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.Machines
{
    public class MachinesViewListViewModel : BaseViewListViewModel<MachineItem>
    {
        public MachinesViewFilterViewModel? _machinesViewFilterViewModel;

        /// <summary>
        /// Created on first access and then cached, so every reader gets one instance whose
        /// callback rebuilds this list.
        /// </summary>
        public override BaseViewFilterViewModel<MachineItem> FilterViewModel => _machinesViewFilterViewModel ??= new(BuildList);

        public MachinesViewListViewModel()
        {
            BaseViewExportViewModel = new MachinesViewExportViewModel(ItemsCollection, _machinesViewFilterViewModel);
            BuildList();
        }

        public override Task OnValidationTickElapsed()
        {
            return base.OnValidationTickElapsed();
        }

        public override void Add(object param)
        {
            // Add starts from a new Machine wrapped in a MachineModel, while Edit passes only the
            // item's Id rather than the row object.
            WindowsManager.OpenWindow(new AddWindow(new MachineAdd(new MachineModel(new Machine()))) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized }, "Machines.MachineAdd.Title.Label");
        }

        public override void Edit(MachineItem viewItem)
        {
            WindowsManager.OpenWindow(new EditWindow(new MachineEdit(viewItem.Id)) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized }, "Machines.MachineEdit.Title.Label");
        }

        public override void Undock(object param)
        {
            // Opens the editable machines list in a separate maximized child window whose title
            // comes from the main menu's machines resource key.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new MachinesEditableList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.Machines.Text");
        }
    }
}
