/*
 * Code-behind for the stereo definition component catalog add form, which binds to an add view
 * model built from the parent editable list view model and the entity model being added.
 */
namespace ERP.Core.UserControls.StereoDefinitionComponentCatalogs
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Database;

    /// <summary>
    /// Interaction logic for StereoDefinitionComponentCatalogAdd.xaml
    /// </summary>
    public partial class StereoDefinitionComponentCatalogAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// This parameterless form sets no DataContext, so the control relies on inheritance or on
        /// the markup for one.
        /// </summary>
        public StereoDefinitionComponentCatalogAdd()
        {
            this.InitializeComponent();
        }

        public StereoDefinitionComponentCatalogAdd(BaseInnerEditableListViewModel<StereoDefinitionComponentCatalogModel, StereoDefinitionComponentCatalog> innerEditableListViewModel, StereoDefinitionComponentCatalogModel entityModel)
        {
            // Set before InitializeComponent so the bindings created from the markup resolve
            // against this view model at once.
            this.DataContext = new StereoDefinitionComponentCatalogAddViewModel(innerEditableListViewModel, entityModel);
            this.InitializeComponent();
        }
    }
}
