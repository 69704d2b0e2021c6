/*
 * The only constructor creates a fresh MonthlyValuesViewListViewModel as DataContext before the
 * XAML loads, so no two instances share a view model.
 */
using ERP.Core.ViewModels.Charges;
using ERP.Core.ViewModels.MonthlyValues;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MonthlyValues
{
    /// <summary>
    /// Logica di interazione per MonthlyValuesViewList.xaml
    /// </summary>
    public partial class MonthlyValuesViewList : UserControl
    {
        public MonthlyValuesViewList()
        {
            DataContext = new MonthlyValuesViewListViewModel();
            InitializeComponent();
        }
    }
}
