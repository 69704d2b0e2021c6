/*
 * Advanced reservation filter whose hooked combo boxes never show their drop-downs and whose
 * cleared selections are reset to a value of 0.
 */
namespace ERP.Core.UserControls.Reservations
{
    using System.Windows.Controls;
    using System;
    using System.Windows;

    using Infralution.Localization.Wpf;
    using Newtonsoft.Json;
    using ERP.Core.Models;

    /// <summary>
    /// Interaction logic for ReservationsAdvancedFilter.xaml
    /// </summary>
    public partial class ReservationsAdvancedFilter : UserControl, DynaUserControl
    {
        public ReservationsAdvancedFilter()
        {
            this.InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var combobox = sender as ComboBox;
            combobox.IsDropDownOpen = false;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // One item removed and none added means the selection was cleared, for example when
            // the selected item is set to null; the selected value then becomes 0.
            if (e.RemovedItems.Count == 1 && e.AddedItems.Count == 0)
            {
                (sender as ComboBox).SelectedValue = 0;
            }
        }
    }
}
