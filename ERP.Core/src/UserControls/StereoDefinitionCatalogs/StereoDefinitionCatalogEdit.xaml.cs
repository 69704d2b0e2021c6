/*
 * Code-behind for the stereo definition catalog edit form, whose view model is built from a
 * catalog id instead of a model.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionCatalogs
{
    /// <summary>
    /// Interaction logic for StereoDefinitionCatalogEdit.xaml
    /// </summary>
    public partial class StereoDefinitionCatalogEdit : UserControl
    {
        public StereoDefinitionCatalogEdit(int StereoDefinitionCatalogId)
        {
            // Null is passed as the first view model argument, and only the id is supplied.
            this.DataContext = new StereoDefinitionCatalogEditViewModel(null, StereoDefinitionCatalogId);
            this.InitializeComponent();
        }
    }
}
