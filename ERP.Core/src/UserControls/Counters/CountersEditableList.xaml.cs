/*
 * Editable counter list that is also a DynaUserControl. It creates its view model with a true flag
 * before loading the markup.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Counters
{
    public partial class CountersEditableList : UserControl, DynaUserControl
    {
        public CountersEditableList()
        {
            DataContext = new CountersEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
