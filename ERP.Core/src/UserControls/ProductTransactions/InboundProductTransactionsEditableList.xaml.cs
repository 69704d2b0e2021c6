/*
 * Code-behind for an editable list of inbound product transactions, shown as a DataGrid whose rows
 * can reveal a details area. The constructor installs the list view model as DataContext before
 * the XAML tree is built. The two expander handlers walk up the visual tree from the expander to
 * its enclosing DataGridRow and flip that row's DetailsVisibility. A private helper searches the
 * control's visual tree for an element by name.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Logica di interazione per InboundProductTransactionsEditableList.xaml
    /// </summary>
    public partial class InboundProductTransactionsEditableList : UserControl, DynaUserControl
    {
        public InboundProductTransactionsEditableList()
        {
            // Setting DataContext before InitializeComponent means the elements created from XAML
            // inherit the view model as soon as they exist.
            DataContext = new InboundProductTransactionsEditableListViewModel(true);

            InitializeComponent();
        }

        /// <summary>
        /// Climbs parents from the sender until the first DataGridRow is found, then toggles its
        /// details; if the sender is not a Visual or sits outside any row, nothing changes.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            Visual targetVisual = sender as Visual;

            for (Visual visual = targetVisual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;

                    // A toggle rather than a fixed value, so the result depends on the row's
                    // current state: Visible becomes Collapsed, and anything else becomes Visible.
                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed
                        : Visibility.Visible;
                    // Stops at the nearest row so an outer row of a nested grid is left alone.
                    break;
                }
            }
        }

        /// <summary>
        /// Does the same toggle as the Expanded handler, so an expand followed by a collapse
        /// returns the row to where it began.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            Visual targetVisual = sender as Visual;

            for (Visual visual = targetVisual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
            {
                if (visual is DataGridRow)
                {
                    var row = (DataGridRow)visual;

                    row.DetailsVisibility = row.DetailsVisibility == Visibility.Visible
                        ? Visibility.Collapsed
                        : Visibility.Visible;
                    break;
                }
            }
        }

        /// <summary>
        /// Depth-first search using an explicit stack; returns the first element whose Name
        /// matches, or null once the tree is exhausted. Root must not be null.
        /// </summary>
        private FrameworkElement FindByName(string name, FrameworkElement root)
        {
            var stack = new System.Collections.Generic.Stack<FrameworkElement>();
            stack.Push(root);

            while (stack.Count > 0)
            {
                var current = stack.Pop();
                if (current.Name == name)
                {
                    return current;
                }

                int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(current);
                for (int i = 0; i < count; i++)
                {
                    var child = System.Windows.Media.VisualTreeHelper.GetChild(current, i);
                    // Children that are not FrameworkElements are skipped along with everything
                    // beneath them, so matches under such a child are never found.
                    if (child is FrameworkElement fe)
                    {
                        stack.Push(fe);
                    }
                }
            }

            return null;
        }
    }
}
