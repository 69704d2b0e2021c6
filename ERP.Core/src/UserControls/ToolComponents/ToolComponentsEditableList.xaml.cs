/*
 * Code-behind that only loads the XAML and sets no DataContext, so bindings use one from markup or
 * one inherited from the parent.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ToolComponents;
using ERP.Database;

namespace ERP.Core.UserControls.ToolComponents
{
    /// <summary>
    /// Interaction logic for ToolComponentsEditableList.xaml
    /// </summary>
    public partial class ToolComponentsEditableList : UserControl
    {
        public ToolComponentsEditableList()
        {
            InitializeComponent();
        }
    }
}
