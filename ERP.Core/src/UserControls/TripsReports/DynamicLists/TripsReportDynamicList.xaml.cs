/*
 * Code-behind for a data grid list whose expanders open and close row details. Each handler walks
 * up the visual tree from the expander to its DataGridRow and toggles that row's
 * DetailsVisibility.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.ViewModels;
using ERP.Core.Models;

namespace ERP.Core.UserControls.TripsReports.DynamicLists
{
    public partial class TripsReportDynamicList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public TripsReportDynamicList()
        {
            InitializeComponent();
        }

        #region Event Handlers

        /// <summary>
        /// Runs when an expander opens. It searches upward from the sender for the enclosing
        /// DataGridRow and toggles its details, so an expander outside any row changes nothing.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            //http://stackoverflow.com/questions/3932668/displaying-controls-of-a-datagrid-row-details-template-during-an-animated-scroll
            // see if the visual or any parent is a row
            Visual v = sender as Visual;
            // Ends at the first DataGridRow ancestor, or with v null when the top of the tree is
            // reached or a parent is not a Visual.
            while (v != null && !(v is DataGridRow))
                v = VisualTreeHelper.GetParent(v) as Visual;

            // found it, update visibility
            if (v is DataGridRow)
            {
                DataGridRow row = (DataGridRow)v;
                // This flips the state rather than setting Visible. For example, Collapsed details
                // become Visible, but details that are already Visible are hidden, so this works
                // only while row and expander stay in step.
                row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                return;
            }
        }

        /// <summary>
        /// Same walk and toggle as exp_Expanded. Collapsing the expander flips the row's details
        /// back, for example from Visible to Collapsed.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            //http://stackoverflow.com/questions/3932668/displaying-controls-of-a-datagrid-row-details-template-during-an-animated-scroll
            // see if the visual or any parent is a row
            Visual v = sender as Visual;
            while (v != null && !(v is DataGridRow))
                v = VisualTreeHelper.GetParent(v) as Visual;

            // found it, update visibility
            if (v is DataGridRow)
            {
                DataGridRow row = (DataGridRow)v;
                row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                return;
            }
        }

        #endregion Event Handlers

    }
}
