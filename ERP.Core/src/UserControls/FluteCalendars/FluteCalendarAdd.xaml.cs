/*
 * Code-behind for the flute calendar add form, linking the XAML to an add view model built from
 * the parent list and a model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;

namespace ERP.Core.UserControls.FluteCalendars
{
    /// <summary>
    /// Interaction logic for FluteCalendarAdd.xaml
    /// </summary>
    public partial class FluteCalendarAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so any context must be inherited or assigned later.
        /// </summary>
        public FluteCalendarAdd()
        {
            InitializeComponent();
        }

        public FluteCalendarAdd(FluteCalendarsEditableListViewModel editableListViewModel, FluteCalendarModel model)
        {
            DataContext = new FluteCalendarAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
