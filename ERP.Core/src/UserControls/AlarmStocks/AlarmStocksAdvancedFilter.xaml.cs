/*
 * A filter panel that only loads its XAML and keeps its combo boxes from ever showing their lists.
 */
using ERP.Core.UserControls.Styles.Components;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AlarmStocks
{
    public partial class AlarmStocksAdvancedFilter : UserControl, DynaUserControl
    {
        public AlarmStocksAdvancedFilter()
        {
            InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // The drop-down is shut the moment it opens, so the list never stays visible.
            comboBox.IsDropDownOpen = false;
        }
    }
}
