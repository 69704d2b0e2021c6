/*
 * Code-behind for the raw material usages list: it creates its own view model and moves keyboard
 * focus to AddPistolField whenever the selected cells in the grid change.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.RawMaterialUsages
{
    /// <summary>
    /// Logica di interazione per RawMaterialUsagesEditableList.xaml
    /// </summary>
    public partial class RawMaterialUsages : UserControl, DynaUserControl
    {
        public RawMaterialUsages()
        {
            DataContext = new RawMaterialUsagesViewModel();
            InitializeComponent();
        }

        private void RowMaterialUsagesGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // AddPistolField is made visible and focusable first, because WPF will not give focus
            // to an element that is collapsed or not focusable.
            AddPistolField.Visibility = Visibility.Visible;
            AddPistolField.Focusable = true;
            AddPistolField.Focus();
            Keyboard.Focus(AddPistolField);
            // Focus is requested once more through the dispatcher at Input priority, so it is set
            // again after the current selection event has been handled.
            AddPistolField.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, (ThreadStart)delegate
            {
                AddPistolField.Focus();
            });

        }
    }
}
