/*
 * A WPF user control that binds to a new MonthlyValueAddViewModel built from the owning list view
 * model and a MonthlyValueModel.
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
    /// Logica di interazione per MonthlyValueAdd.xaml
    /// </summary>
    public partial class MonthlyValueAdd : UserControl, DynaUserControl
    {
        public MonthlyValueAdd()
        {
            InitializeComponent();
        }

        public MonthlyValueAdd(MonthlyValuesEditableListViewModel editableListViewModel, MonthlyValueModel model)
        {
            // The DataContext is assigned before InitializeComponent, so bindings resolve as soon
            // as the XAML creates them; the parameterless constructor leaves it to be inherited.
            DataContext = new MonthlyValueAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
