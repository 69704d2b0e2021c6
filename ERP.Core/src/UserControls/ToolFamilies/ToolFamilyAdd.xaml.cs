/*
 * Code-behind for the add-tool-family control, which can only be built with the owning editable
 * list view model and a tool family model; both go to ToolFamilyAddViewModel before the XAML
 * loads.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolFamilies;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ToolFamilies
{
    /// <summary>
    /// Interaction logic for ToolFamilyAdd.xaml
    /// </summary>
    public partial class ToolFamilyAdd : UserControl, DynaUserControl
    {

        public ToolFamilyAdd(ToolsFamiliesEditableListViewModel editableListViewModel, Models.ToolFamilyModel entityModel)
        {
            DataContext = new ToolFamilyAddViewModel(editableListViewModel, entityModel);

            InitializeComponent();
        }
    }
}
