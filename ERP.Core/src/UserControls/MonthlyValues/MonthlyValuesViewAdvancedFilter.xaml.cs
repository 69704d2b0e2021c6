/*
 * A WPF filter control for MonthlyValueItem rows whose DataContext wraps the caller-supplied
 * filter view model.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.MonthlyValues;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Database;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MonthlyValues
{
    /// <summary>
    /// Logica di interazione per MonthlyValuesViewAdvancedFilter.xaml
    /// </summary>
    public partial class MonthlyValuesViewAdvancedFilter : UserControl
    {
        public MonthlyValuesViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public MonthlyValuesViewAdvancedFilter(BaseViewFilterViewModel<MonthlyValueItem> searchViewModel)
        {
            // The as cast gives null when the argument is not a MonthlyValuesViewFilterViewModel,
            // so null reaches the view model constructor and no cast exception is thrown here.
            DataContext = new MonthlyValuesViewAdvancedFilterViewModel(searchViewModel as MonthlyValuesViewFilterViewModel);
            InitializeComponent();
        }
    }
}
