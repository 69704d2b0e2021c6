/*
 * Code-behind that gives the calendar control its own new LeadTimeCalendarViewModel and then loads
 * the XAML markup that binds to it.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.LeadTimeCalendar;

namespace ERP.Core.UserControls.LeadTimeCalendar
{
    /// <summary>
    /// Interaction logic for LeadTimeCalendar.xaml
    /// </summary>
    public partial class LeadTimeCalendar : UserControl
    {
        #region Constructors

        public LeadTimeCalendar()
        {
            // The data context is assigned before InitializeComponent so the markup's bindings
            // resolve against this view model from their first evaluation.
            DataContext = new LeadTimeCalendarViewModel();

            InitializeComponent();
        }

        #endregion Constructors
    }
}
