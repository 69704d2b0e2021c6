/*
 * Shows the editable list of pallet types. Each instance creates its own list view model, passing
 * true to its constructor, before the XAML is loaded.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PalletTypes
{
    /// <summary>
    /// Logica di interazione per PalletTypesEditableList.xaml
    /// </summary>
    public partial class PalletTypesEditableList : UserControl, DynaUserControl
    {
        public PalletTypesEditableList()
        {
            DataContext = new PalletTypesEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
