/*
 * A WPF advanced filter control whose DataContext wraps a caller-supplied filter view model over
 * MonthlyValueModel and MonthlyValue.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MonthlyValues
{
    /// <summary>
    /// Logica di interazione per MonthlyValuesAdvancedFilter.xaml
    /// </summary>
    public partial class MonthlyValuesAdvancedFilter : UserControl, DynaUserControl
    {
        public MonthlyValuesAdvancedFilter()
        {
            InitializeComponent();
        }

        public MonthlyValuesAdvancedFilter(BaseFilterViewModel<MonthlyValueModel, MonthlyValue> searchViewModel)
        {
            // The parent filter view model is passed into a new
            // MonthlyValuesAdvancedFilterViewModel, which is set as the DataContext before the
            // XAML bindings are created.
            DataContext = new MonthlyValuesAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }

    }
}
