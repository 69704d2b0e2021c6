/*
 * Code-behind for the stereo definition catalog add form, which must always be given a catalog
 * model because it has no parameterless constructor.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.StereoDefinitionCatalogs
{
    /// <summary>
    /// Interaction logic for StereoDefinitionCatalogAdd.xaml
    /// </summary>
    public partial class StereoDefinitionCatalogAdd : UserControl
    {
        public StereoDefinitionCatalogAdd(StereoDefinitionCatalogModel StereoDefinitionCatalogModel)
        {
            // Null goes in as the first view model argument, the slot where the other add forms
            // pass a parent list view model.
            this.DataContext = new StereoDefinitionCatalogAddViewModel(null, StereoDefinitionCatalogModel);
            this.InitializeComponent();
        }
    }
}
