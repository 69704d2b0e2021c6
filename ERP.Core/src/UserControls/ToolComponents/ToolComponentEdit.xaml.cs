/*
 * Code-behind that loads the edit form and, given the inner editable list view model and a tool
 * component model rather than an id, binds to an edit view model built from both.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolComponents;
using ERP.Database;

namespace ERP.Core.UserControls.ToolComponents
{
    /// <summary>
    /// Interaction logic for ToolComponentEdit.xaml
    /// </summary>
    public partial class ToolComponentEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext of its own.
        /// </summary>
        public ToolComponentEdit()
        {
            InitializeComponent();
        }

        public ToolComponentEdit(BaseInnerEditableListViewModel<ToolComponentModel, ToolComponent> innerEditableListViewModel, ToolComponentModel entityModel)
        {
            DataContext = new ToolComponentEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
