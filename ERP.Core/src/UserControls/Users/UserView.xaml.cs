/*
 * Code-behind for the user view with two combo box handlers: one closes a drop-down as soon as it
 * opens, and the other resets a cleared selection.
 */
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Users
{
    /// <summary>
    /// Lógica de interacción para UserView.xaml
    /// </summary>
    public partial class UserView : UserControl, DynaUserControl
    {
        public UserView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Closing the list right away keeps the user from choosing a value through the drop-down,
        /// and it expects the sender to be a ComboBox.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When a change only removes the single selected item and adds none, as when the
            // selection is cleared, SelectedValue is set to 0 instead of left empty.
            if (e.RemovedItems.Count == 1 && e.AddedItems.Count == 0) {
                (sender as ComboBox).SelectedValue = 0;
            }
        }
    }
}
