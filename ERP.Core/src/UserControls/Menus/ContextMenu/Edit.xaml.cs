/*
 * Code-behind for an edit context menu whose only logic re-reads a menu item's ItemsSource binding
 * whenever the mouse moves directly onto or off that item.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Menus.ContextMenu
{
    /// <summary>
    /// Logica di interazione per Edit.xaml
    /// </summary>
    public partial class Edit : UserControl, DynaUserControl
    {
        public Edit()
        {
            this.InitializeComponent();
        }

        private void MenuItem_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                MenuItem menuItem = (MenuItem)sender;
                // UpdateTarget pulls the current value from the binding source, so a submenu
                // reflects data changed since it was last shown. Any exception is caught and
                // ignored, including the NullReferenceException raised when ItemsSource has no
                // binding, because GetBindingExpression then returns null.
                menuItem.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            }
            catch (System.Exception)
            {
                
            }
            
        }
    }
}
