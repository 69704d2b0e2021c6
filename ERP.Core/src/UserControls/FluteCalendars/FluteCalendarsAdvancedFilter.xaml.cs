/*
 * Code-behind for the advanced flute calendar filter, which wraps an existing search view model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.FluteCalendars;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.UserControls.FluteCalendars
{
    /// <summary>
    /// Interaction logic for FluteCalendarsAdvancedFilter.xaml
    /// </summary>
    public partial class FluteCalendarsAdvancedFilter : UserControl
    {
        public FluteCalendarsAdvancedFilter()
        {
            InitializeComponent();
        }

        public FluteCalendarsAdvancedFilter(BaseFilterViewModel<FluteCalendarModel, Database.FluteCalendar> searchViewModel)
        {
            // The as cast yields null when searchViewModel is not a FluteCalendarsFilterViewModel,
            // and that null is what the advanced view model then receives.
            DataContext = new FluteCalendarsAdvancedFilterViewModel(searchViewModel as FluteCalendarsFilterViewModel);
            InitializeComponent();
        }
    }
}
