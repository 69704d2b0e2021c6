/*
 * Code-behind for the flute calendar edit form, which selects the record by id and passes the
 * parent list view model along.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteCalendars
{
    /// <summary>
    /// Interaction logic for FluteCalendarEdit.xaml
    /// </summary>
    public partial class FluteCalendarEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so any context must be inherited or assigned later.
        /// </summary>
        public FluteCalendarEdit()
        {
            InitializeComponent();
        }

        public FluteCalendarEdit(FluteCalendarsEditableListViewModel editableListViewModel, int FluteCalendarId)
        {
            DataContext = new FluteCalendarEditViewModel(editableListViewModel, FluteCalendarId);
            InitializeComponent();
        }
    }
}
