/*
 * Code-behind for the stereo definition pre-assembly catalog add form, which binds to an add view
 * model built from the parent editable list view model and the entity model being added.
 */
namespace ERP.Core.UserControls.StereoDefinitionPreAssemblyCatalogs
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Database;

    /// <summary>
    /// Interaction logic for StereoDefinitionPreAssemblyCatalogAdd.xaml
    /// </summary>
    public partial class StereoDefinitionPreAssemblyCatalogAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// This parameterless form sets no DataContext, so the control relies on inheritance or on
        /// the markup for one.
        /// </summary>
        public StereoDefinitionPreAssemblyCatalogAdd()
        {
            this.InitializeComponent();
        }

        public StereoDefinitionPreAssemblyCatalogAdd(BaseInnerEditableListViewModel<StereoDefinitionPreAssemblyCatalogModel, StereoDefinitionPreAssemblyCatalog> innerEditableListViewModel, StereoDefinitionPreAssemblyCatalogModel entityModel)
        {
            // Set before InitializeComponent so the bindings created from the markup resolve
            // against this view model at once.
            this.DataContext = new StereoDefinitionPreAssemblyCatalogAddViewModel(innerEditableListViewModel, entityModel);
            this.InitializeComponent();
        }
    }
}
