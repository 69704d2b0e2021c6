/*
 * Code-behind for the users counters list, whose one handler keeps a combo box's drop-down from
 * staying open.
 */
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.UsersCounters
{
    /// <summary>
    /// Lógica de interacción para UsersCountersEditableList.xaml
    /// </summary>
    public partial class UsersCountersEditableList : UserControl, DynaUserControl
    {
        public UsersCountersEditableList()
        {
            InitializeComponent();
        }
        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBox;
            // Closing the list as soon as it opens means the user can never pick another item from
            // it.
            comboBox.IsDropDownOpen = false;
        }
    }
}
