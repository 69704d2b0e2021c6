/*
 * Code-behind for a WPF user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.BomProjects.BomTypes
{
    public partial class BoxBomBomProject : UserControl
    {
        public BoxBomBomProject()
        {
            this.InitializeComponent();
        }
    }
}
