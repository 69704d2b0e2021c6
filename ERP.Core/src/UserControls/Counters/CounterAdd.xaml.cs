/*
 * Code-behind for the counter add form: the parameterless constructor leaves the DataContext
 * inherited, while the other wraps the editable list view model and the counter model in a
 * CounterAddViewModel.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using U = ERP.Core.Utils;
using DB = ERP.Database;
using DC = ERP.Core.Models;
using ERP.Core.UserControls;

namespace ERP.Core.UserControls.Counters
{
    public partial class CounterAdd : UserControl, DynaUserControl
    {
        public CounterAdd()
        {
            InitializeComponent();
        }

        public CounterAdd(CountersEditableListViewModel editableListViewModel, DC.CounterModel model)
        {
            DataContext = new CounterAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
