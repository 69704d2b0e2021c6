/*
 * A WPF user control whose only constructor creates its own MonthlyValuesEditableListViewModel as
 * DataContext before loading the XAML.
 */
using ERP.Core.ViewModels;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using UserControl = System.Windows.Controls.UserControl;

namespace ERP.Core.UserControls.MonthlyValues
{
    /// <summary>
    /// Logica di interazione per MonthlyValuesEditableList.xaml
    /// </summary>
    public partial class MonthlyValuesEditableList : UserControl, DynaUserControl
    {
        public MonthlyValuesEditableList()
        {
            // Each instance gets a fresh view model that is constructed with true and is not
            // shared with other controls.
            DataContext = new MonthlyValuesEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
