/*
 * Code-behind for the stereo definition pre-assembly catalog edit form, which binds to an edit
 * view model built from the parent editable list view model and the entity model being edited.
 */
namespace ERP.Core.UserControls.StereoDefinitionPreAssemblyCatalogs
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Database;

    /// <summary>
    /// Interaction logic for StereoDefinitionPreAssemblyCatalogEdit.xaml
    /// </summary>
    public partial class StereoDefinitionPreAssemblyCatalogEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// This parameterless form sets no DataContext, so the control relies on inheritance or on
        /// the markup for one.
        /// </summary>
        public StereoDefinitionPreAssemblyCatalogEdit()
        {
            this.InitializeComponent();
        }

        public StereoDefinitionPreAssemblyCatalogEdit(BaseInnerEditableListViewModel<StereoDefinitionPreAssemblyCatalogModel, StereoDefinitionPreAssemblyCatalog> innerEditableListViewModel, StereoDefinitionPreAssemblyCatalogModel entityModel)
        {
            // Set before InitializeComponent so the bindings created from the markup resolve
            // against this view model at once.
            this.DataContext = new StereoDefinitionPreAssemblyCatalogEditViewModel(innerEditableListViewModel, entityModel);
            this.InitializeComponent();
        }
    }
}
