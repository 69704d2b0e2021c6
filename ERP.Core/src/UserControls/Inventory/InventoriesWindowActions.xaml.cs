/*
 * Code-behind that only loads the control's XAML content; it sets no DataContext, so its bindings
 * use whatever one the parent supplies.
 */
using ERP.Core.ViewModels;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Inventory
{
    /// <summary>
    /// Lógica de interacción para InventoriesWindowActions.xaml
    /// </summary>
    public partial class InventoriesWindowActions : UserControl
    {
        public InventoriesWindowActions()
        {
            InitializeComponent();
        }
    }
}
