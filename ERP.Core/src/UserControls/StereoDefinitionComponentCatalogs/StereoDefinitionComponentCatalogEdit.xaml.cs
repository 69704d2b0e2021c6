/*
 * Code-behind for the stereo definition component catalog edit form, which binds to an edit view
 * model built from the parent editable list view model and the entity model being edited.
 */
namespace ERP.Core.UserControls.StereoDefinitionComponentCatalogs
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Database;

    /// <summary>
    /// Interaction logic for StereoDefinitionComponentCatalogEdit.xaml
    /// </summary>
    public partial class StereoDefinitionComponentCatalogEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// This parameterless form sets no DataContext, so the control relies on inheritance or on
        /// the markup for one.
        /// </summary>
        public StereoDefinitionComponentCatalogEdit()
        {
            this.InitializeComponent();
        }

        public StereoDefinitionComponentCatalogEdit(BaseInnerEditableListViewModel<StereoDefinitionComponentCatalogModel, StereoDefinitionComponentCatalog> innerEditableListViewModel, StereoDefinitionComponentCatalogModel entityModel)
        {
            // Set before InitializeComponent so the bindings created from the markup resolve
            // against this view model at once.
            this.DataContext = new StereoDefinitionComponentCatalogEditViewModel(innerEditableListViewModel, entityModel);
            this.InitializeComponent();
        }
    }
}
