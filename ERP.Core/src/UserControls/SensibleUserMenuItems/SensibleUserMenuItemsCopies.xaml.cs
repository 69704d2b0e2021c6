/*
 * Code-behind for the SensibleUserMenuItem copies screen. Each instance creates its own
 * SensibleUserMenuItemsCopiesViewModel as DataContext before the XAML loads.
 */
using ERP.Core.ViewModels.SensibleUserMenuItems;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SensibleUserMenuItems
{
    /// <summary>
    /// Lógica de interacción para SensibleUserMenuItemsCopies.xaml
    /// </summary>
    public partial class SensibleUserMenuItemsCopies : UserControl
    {
        public SensibleUserMenuItemsCopies()
        {
            this.DataContext = new SensibleUserMenuItemsCopiesViewModel();
            InitializeComponent();
        }
    }
}
