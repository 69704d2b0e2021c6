/*
 * Shows the flute calendar list as a user control, building its list view model with a true
 * argument.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteCalendars
{
    /// <summary>
    /// Interaction logic for FluteCalendarsEditableList.xaml
    /// </summary>
    public partial class FluteCalendarsEditableList : UserControl, DynaUserControl
    {
        public FluteCalendarsEditableList()
        {
            // Set before the XAML loads so the first binding evaluation uses this instance.
            DataContext = new FluteCalendarsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
