/*
 * Advanced filter panel for logs. The argument-taking constructor binds a new filter view model
 * before loading the XAML, while the parameterless one sets no DataContext. Its combo boxes fall
 * back to the value 0 when their selection is cleared.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Logs;
using ERP.Database;
using MongoDB.Bson;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ERP.Core.UserControls.Logs
{
    /// <summary>
    /// Logica di interazione per LogsAdvancedFilter.xaml
    /// </summary>
    public partial class LogsAdvancedFilter : UserControl, DynaUserControl
    {
        public LogsAdvancedFilter()
        {
            InitializeComponent();
        }

        public LogsAdvancedFilter(IEditableListViewModel<LogModel,Log> viewListViewModel)
        {
            this.DataContext = new LogsAdvancedFilterViewModel();

            InitializeComponent();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a pure removal matches: one item removed, none added. A switch to another item
            // adds one and is left alone.
            if ((e.RemovedItems.Count == 1) && (e.AddedItems.Count == 0))
                (sender as ComboBox).SelectedValue = 0;
        }
    }
}
