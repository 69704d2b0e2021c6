/*
 * Code-behind for the edit-tool-family control, built from the owning editable list view model and
 * the numeric id of a tool family; ToolFamilyEditViewModel receives both before
 * InitializeComponent runs.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolFamilies;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ToolFamilies
{
    /// <summary>
    /// Interaction logic for ToolFamilyEdit.xaml
    /// </summary>
    public partial class ToolFamilyEdit : UserControl, DynaUserControl
    {
        public ToolFamilyEdit(ToolsFamiliesEditableListViewModel editableListViewModel, System.Int32 toolFamilyid)
        {
            DataContext = new ToolFamilyEditViewModel(editableListViewModel, toolFamilyid);

            InitializeComponent();
        }

    }
}
