using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteCalendars
{
    /// <summary>
    /// Interaction logic for FluteCalendarsEditableList.xaml
    /// </summary>
    public partial class FluteCalendarsEditableList : UserControl, System.Windows.Controls.DynaUserControl
    {
        public FluteCalendarsEditableList()
        {
            // The grid is created in edit mode so rows can be changed in place.
            DataContext = new FluteCalendarsEditableListViewModel(isGridInEditMode: true);
            InitializeComponent();
        }
    }
}
