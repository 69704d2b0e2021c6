/*
 * A WPF user control whose DataContext is a MonthlyValueEditViewModel built from the owning list
 * view model and a record id.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using MahApps.Metro.Controls;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MonthlyValues
{
    /// <summary>
    /// Logica di interazione per MonthlyValueEdit.xaml
    /// </summary>
    public partial class MonthlyValueEdit : UserControl, DynaUserControl
    {
        public MonthlyValueEdit()
        {
            InitializeComponent();
        }

        public MonthlyValueEdit(MonthlyValuesEditableListViewModel editableListViewModel, int monthlyValueId)
        {
            // Unlike MonthlyValueAdd, this passes an integer id rather than a model, and the view
            // model receives it unchanged; the DataContext is set before the XAML loads.
            DataContext = new MonthlyValueEditViewModel(editableListViewModel, monthlyValueId);
            InitializeComponent();
        }
    }
}
