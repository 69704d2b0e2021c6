/*
 * User control for the project rows list; it creates no view model of its own.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProjectRows
{
    public partial class ProjectRowsEditableList : UserControl, DynaUserControl
    {
        public ProjectRowsEditableList()
        {
            // Bindings rely on a DataContext from the XAML or a parent.
            InitializeComponent();
        }
    }
}
