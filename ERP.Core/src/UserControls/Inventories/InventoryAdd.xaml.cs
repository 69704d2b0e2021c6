/*
 * WPF user control for adding inventory, bound to its own InventoryAddViewModel.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Inventories
{
    /// <summary>
    /// Lógica de interacción para InventoryAdd.xaml
    /// </summary>
    public partial class InventoryAdd : UserControl, DynaUserControl
    {
        public InventoryAdd()
        {
            // Built with null as the first argument and a new ProductModel, before
            // InitializeComponent, so bindings find it as the XAML loads.
            DataContext = new InventoryAddViewModel(null, new ProductModel());
            InitializeComponent();
        }
    }
}
