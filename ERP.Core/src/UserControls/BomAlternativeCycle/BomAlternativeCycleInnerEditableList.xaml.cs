/*
 * Code-behind for a WPF user control that implements DynaUserControl; its constructor only loads
 * the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.BomAlternativeCycle
{
    public partial class BomAlternativeCycleInnerEditableList : UserControl, DynaUserControl
    {
        public BomAlternativeCycleInnerEditableList()
        {
            this.InitializeComponent();
        }
    }
}
