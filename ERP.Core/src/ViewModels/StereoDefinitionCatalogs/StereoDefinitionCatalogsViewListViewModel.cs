/*
 * Drives the list of the stereo definition catalog database view. The constructor builds the list
 * immediately, and the filter view model is given BuildList as its callback, so applying a filter
 * rebuilds the list. Add, edit and undock open maximized windows through OpenWindow, not the
 * dialog variant used by the inner editable lists.
 */
using System.Threading.Tasks;
using System.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels.StereoDefinitionCatalogs
{
    public class StereoDefinitionCatalogsViewListViewModel : BomsViews.BaseViewListViewModel<Database.Views.StereoDefinitionCatalogItem>
    {
        /// <summary>
        /// Backing field for FilterViewModel, created on first access.
        /// </summary>
        public ViewModels.StereoDefinitionCatalogsViews.StereoDefinitionCatalogsViewFilterViewModel _StereoDefinitionCatalogsViewFilterViewModel;

        public override BaseViewFilterViewModel<Database.Views.StereoDefinitionCatalogItem> FilterViewModel
        {
            get
            {
                // Passes BuildList as the filter callback, so this list rebuilds whenever the
                // filter triggers it.
                return _StereoDefinitionCatalogsViewFilterViewModel ?? (_StereoDefinitionCatalogsViewFilterViewModel = new ViewModels.StereoDefinitionCatalogsViews.StereoDefinitionCatalogsViewFilterViewModel(BuildList));
            }
        }

        public StereoDefinitionCatalogsViewListViewModel()
        {
            // Fills the list at construction, before any filter criteria are set.
            BuildList();
        }
        #region Overrides

        /// <inheritdoc/>
        public override async Task OnValidationTickElapsed()
        {
            // Only defers to the base tick handling.
            await base.OnValidationTickElapsed();
        }

        public override void Add(object param)
        {
            // The add form starts from a model around a new, empty StereoDefinitionCatalog.
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(
                new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(
                    new UserControls.StereoDefinitionCatalogs.StereoDefinitionCatalogAdd(
                        new Models.StereoDefinitionCatalogModel(
                            new StereoDefinitionCatalog())))
                {
                    // Manual sizing keeps the content from setting the window size, so the
                    // maximized state controls it.
                    SizeToContent = SizeToContent.Manual,
                    WindowState = WindowState.Maximized,
                }, "StereoDefinitionCatalogs.StereoDefinitionCatalogAdd.Title.Label");
        }


        /// <inheritdoc/>
        public override void Edit(Database.Views.StereoDefinitionCatalogItem StereoDefinitionCatalogItem)
        {
            // Only the view row's Id goes to the edit form. The form works from that id, not from
            // the view row object.
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(
                new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(
                    new UserControls.StereoDefinitionCatalogs.StereoDefinitionCatalogEdit(StereoDefinitionCatalogItem.Id))
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowState = WindowState.Maximized,
                }, "StereoDefinitionCatalogs.StereoDefinitionCatalogEdit.Title.Label");
        }


        /// <inheritdoc/>
        public override void Undock(object param)
        {
            // Opens a second, independent list control in a maximized child window, wrapped by the
            // content presenter template.
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(
                new UserControls.ApplicationFunctionalities.Templates.Windows.Child(
                    UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(
                        new UserControls.StereoDefinitionCatalogs.StereoDefinitionCatalogsViewList()))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual,
                }, "Views.MainWindow.Menu.Items.StereoDefinitionCatalogs.Text");
        }
        #endregion
    }
}
