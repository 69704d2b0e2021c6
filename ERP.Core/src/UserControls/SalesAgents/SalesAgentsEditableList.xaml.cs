/*
 * Code-behind for the sales agent list, which builds its own view model when created.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.Styles.Components.Grids;
using Notification.Wpf;

namespace ERP.Core.UserControls.SalesAgents
{
    public partial class SalesAgentsEditableList : UserControl, DynaUserControl
    {
        #region Lifecycle

        public SalesAgentsEditableList()
        {
            // Made before InitializeComponent so the markup's bindings resolve against it from the
            // start.
            DataContext = new SalesAgentsEditableListViewModel(true);
            InitializeComponent();
        }

        #endregion
    } // class
} // namespace
