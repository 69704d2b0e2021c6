/*
 * Filter panel for check lists. Its only logic is a handler that shuts a combo box's drop-down as
 * soon as that drop-down opens.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CheckLists
{
    /// <summary>
    /// Lógica de interacción para CheckListsAdvancedFilter.xaml
    /// </summary>
    public partial class CheckListsAdvancedFilter : UserControl, DynaUserControl
    {
        public CheckListsAdvancedFilter()
        {
            InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // Setting this to false undoes the opening that raised the event, so the item list is
            // not left showing.
            comboBox.IsDropDownOpen = false;
        }
    }
}
