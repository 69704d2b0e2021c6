/*
 * Code-behind for the requirement edit window actions; the constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Requirements
{
    public partial class RequirementEditWindowActions : UserControl
    {
        public RequirementEditWindowActions()
        {
            InitializeComponent();
        }
    }
}
