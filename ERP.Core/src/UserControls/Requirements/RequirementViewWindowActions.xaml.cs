/*
 * Code-behind for the window actions that RequirementView attaches to its view model; the
 * constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{
    public partial class RequirementViewWindowActions : UserControl
    {
        public RequirementViewWindowActions()
        {
            InitializeComponent();
        }
    }
}
