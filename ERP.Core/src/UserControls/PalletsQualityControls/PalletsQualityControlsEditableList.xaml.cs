/*
 * Shows the pallet quality controls as an editable list. Each instance creates its own
 * inline-editable list view model, passing true to its constructor, before loading the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PalletsQualityControls
{
    /// <summary>
    /// Logica di interazione per PalletsQualityControlsEditableList.xaml
    /// </summary>
    public partial class PalletsQualityControlsEditableList : UserControl
    {
        public PalletsQualityControlsEditableList()
        {
            DataContext = new PalletsQualityControlsInlineEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
