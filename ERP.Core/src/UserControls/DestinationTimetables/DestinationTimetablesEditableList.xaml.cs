/*
 * Code-behind for an editable list of destination timetables. The constructor only loads the XAML
 * and sets no data context, so bindings use whatever the markup or parent element supplies.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DestinationTimetables
{
    /// <summary>
    /// Interaction logic for DestinationTimetablesEditableList.xaml
    /// </summary>
    public partial class DestinationTimetablesEditableList : UserControl, SolmelioUserControl
    {
        public DestinationTimetablesEditableList()
        {
            InitializeComponent();
        }

    }
}
