/*
 * Drives the delivery-mode list screen: it lazily creates its filter view model, attaches an
 * export view model to its rows and builds the list on construction. Add, Edit and Undock each
 * open a window through WindowsManager, passing a title resource key.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DeliveryModes;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class DeliveryModesViewListViewModel : BaseViewListViewModel<Database.Views.DeliveryModeItem>
    {
        public DeliveryModesViewFilterViewModel _deliveryModesViewFilterViewModel;
        public override BaseViewFilterViewModel<Database.Views.DeliveryModeItem> FilterViewModel
        {
            get
            {
                // Created on first access and reused afterwards.
                if (_deliveryModesViewFilterViewModel == null)
                {
                    _deliveryModesViewFilterViewModel = new DeliveryModesViewFilterViewModel();
                }

                return _deliveryModesViewFilterViewModel;
            }
        }

        public DeliveryModesViewListViewModel()
        {
            // Created before BuildList and given the ItemsCollection instance itself, so the
            // export view model is handed the same collection object the list uses.
            BaseViewExportViewModel = new DeliveryModesViewExportViewModel(ItemsCollection);

            BuildList();
        }

        /// <summary>
        /// A new, empty DeliveryMode entity is wrapped in a model for the add form.
        /// </summary>
        public override void Add(object param) => WindowsManager.OpenWindow(new AddWindow(new DeliveryModeAdd(null, new Models.DeliveryModeModel(new Database.DeliveryMode()))), "DeliveryModes.DeliveryModeAdd.Title.Label");
        /// <summary>
        /// Only the row's Id is handed to the edit form, not the view row itself.
        /// </summary>
        public override void Edit(Database.Views.DeliveryModeItem model) => WindowsManager.OpenWindow(new EditWindow(new DeliveryModeEdit(null, model.Id)), "DeliveryModes.DeliveryModeEdit.Title.Label");

        /// <summary>
        /// Opens a new list control in a maximized child window with manual sizing.
        /// </summary>
        public override void Undock(object param) => WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new DeliveryModesViewList())) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "Views.MainWindow.Menu.Items.Boms.Text");
    }
}
