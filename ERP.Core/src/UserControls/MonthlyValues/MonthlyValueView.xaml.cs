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
    /// Logica di interazione per MonthlyValueView.xaml
    /// </summary>
    public partial class MonthlyValueView : UserControl, DynaUserControl
    {
        public MonthlyValueView()
        {
            InitializeComponent();
        }

        public MonthlyValueView(MonthlyValuesEditableListViewModel editableListViewModel, int id)
        {
            // This creates the same view model type with the same arguments as MonthlyValueEdit,
            // and it is assigned before InitializeComponent so the bindings find it.
            DataContext = new MonthlyValueEditViewModel(editableListViewModel, id);
            InitializeComponent();
        }
    }
}
