/*
 * Code-behind that loads the XAML and, given an inner editable list view model for tool components
 * and an entity model, binds to an add view model built from both.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolComponents;
using ERP.Database;


namespace ERP.Core.UserControls.ToolComponents
{
    /// <summary>
    /// Interaction logic for ToolComponentAdd.xaml
    /// </summary>
    public partial class ToolComponentAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext of its own.
        /// </summary>
        public ToolComponentAdd()
        {
            InitializeComponent();
        }

        public ToolComponentAdd(BaseInnerEditableListViewModel<ToolComponentModel, ToolComponent> innerEditableListViewModel, ToolComponentModel entityModel)
        {
            DataContext = new ToolComponentAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
