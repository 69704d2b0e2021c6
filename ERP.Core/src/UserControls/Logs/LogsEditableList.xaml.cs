/*
 * Hosts an audit-log view whose view model, created in the constructor, loads every Audit record
 * through an empty filter.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Logs
{
    /// <summary>
    /// Interaction logic for LogsEditableList.xaml
    /// </summary>
    public partial class LogsEditableList : UserControl, DynaUserControl
    {

        public LogsEditableList()
        {
            // Set before InitializeComponent so the markup's bindings resolve against this view
            // model as the markup loads.
            DataContext = new LogsEditableListViewModel();
            InitializeComponent();

        }

    }
}
