/*
 * WPF user control with two constructors: the parameterless one only loads the XAML, while the
 * other first sets a DeadlineAddViewModel as data context, built from the list view model and
 * model.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.Models;

namespace ERP.Core.UserControls.Deadlines
{
    public partial class DeadlineAdd : UserControl, DynaUserControl
    {
        public DeadlineAdd() => this.InitializeComponent();

        public DeadlineAdd(DeadlinesEditableListViewModel editableListViewModel, DeadlineModel model) 
        {
            this.DataContext = new DeadlineAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
