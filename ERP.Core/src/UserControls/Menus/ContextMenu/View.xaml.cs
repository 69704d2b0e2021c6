using System.Windows.Controls;

namespace ERP.Core.UserControls.Menus.ContextMenu
{
    /// <summary>
    /// Logica di interazione per View.xaml
    /// </summary>
    public partial class View : UserControl, DynaUserControl
    {
        public View()
        {
            // This control has no logic of its own beyond loading its XAML.
            this.InitializeComponent();
        }
    }
}
