/*
 * Code-behind for a user control that stops combo boxes from keeping their dropdown open and, when
 * a list view becomes visible without a selection, selects its last item.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms.BomDetails
{
    /// <summary>
    /// Logica di interazione per Body.xaml
    /// </summary>
    public partial class Body : DynaUserControl
    {
        public Body()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Evita che si apra il DropDown
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBox;
            // Setting the flag back to false inside the opened handler closes the dropdown again
            // at once.
            comboBox.IsDropDownOpen = false;
        }

        /// <summary>
        /// Runs on every visibility change but acts only when the list turns visible, has items and
        /// has nothing selected: with 3 items it selects index 2, and an existing selection is
        /// kept.
        /// </summary>
        private void ListView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender as ListView).IsVisible && (sender as ListView).Items.Count > 0 && (sender as ListView).SelectedItem == null)
            {
                (sender as ListView).SelectedItem = (sender as ListView).Items.GetItemAt((sender as ListView).Items.Count - 1);
            }
        }
    }
}
