/*
 * Builds the edit control for a stereo definition component and binds it to a
 * StereoDefinitionComponentEditViewModel that gets the owning list view model, the component model
 * and the list's DbContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.StereoDefinitionComponents;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionComponents
{
    /// <summary>
    /// Interaction logic for StereoDefinitionComponentEdit.xaml
    /// </summary>
    public partial class StereoDefinitionComponentEdit : UserControl, DynaUserControl
    {
        public StereoDefinitionComponentEdit()
        {
            InitializeComponent();
        }

        public StereoDefinitionComponentEdit(StereoDefinitionComponentsInnerEditableListViewModel steroeDefinitionComponentsInnerEditableListViewModel, StereoDefinitionComponentModel SteroeDefinitionComponentModel)
        {
            // Reading DbContext from the list view model throws a NullReferenceException if that
            // argument is null, before the edit view model is built, and otherwise passes the
            // list's own context on.
            DataContext = new StereoDefinitionComponentEditViewModel(steroeDefinitionComponentsInnerEditableListViewModel, SteroeDefinitionComponentModel, steroeDefinitionComponentsInnerEditableListViewModel.DbContext);
            InitializeComponent();
        }
    }
}
