/*
 * Builds the add control for a stereo definition component and binds it to a
 * StereoDefinitionComponentAddViewModel that gets the owning inner editable list view model and
 * the component model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.StereoDefinitionComponents;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionComponents
{
    /// <summary>
    /// Interaction logic for StereoDefinitionComponentAdd.xaml
    /// </summary>
    public partial class StereoDefinitionComponentAdd : UserControl, DynaUserControl
    {
        public StereoDefinitionComponentAdd()
        {
            InitializeComponent();
        }

        public StereoDefinitionComponentAdd(StereoDefinitionComponentsInnerEditableListViewModel stereoDefinitionComponentsInnerEditableListViewModel, StereoDefinitionComponentModel stereoDefintionComponentModel)
        {
            // Both arguments go straight to the view model, and the control itself keeps no
            // reference to either of them.
            DataContext = new StereoDefinitionComponentAddViewModel(stereoDefinitionComponentsInnerEditableListViewModel, stereoDefintionComponentModel);
            InitializeComponent();
        }
    }
}
