/*
 * Code-behind for the editable purchase catalog list. The default constructor creates the list
 * view model, passing true. The expander handlers climb from the clicked expander to its enclosing
 * DataGridRow and flip that row's details panel, and a helper searches the visual tree for an
 * element by name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ERP.Core.UserControls.PurchaseCatalogs;
using MahApps.Metro.Controls;
using Label = System.Windows.Controls.Label;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using Notification.Wpf;
using Domain = ERP.Domain;
using ERP.Core.UserControls.Styles.Components;
using System.Collections.Generic;

namespace ERP.Core.UserControls.PurchaseCatalogs
{
    public partial class PurchaseCatalogsEditableList : UserControl, DynaUserControl
    {
        public PurchaseCatalogsEditableList()
        {
            // The list view model is created before InitializeComponent so the grid bindings in
            // the XAML bind to it.
            DataContext = new PurchaseCatalogsEditableListViewModel(true);
            InitializeComponent();
        }

        /// <summary>
        /// Walks up the visual tree from the expander until the nearest DataGridRow is found; if
        /// none is found the loop ends at the root and nothing changes.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            Visual v = sender as Visual;
            while (v != null)
            {
                if (v is  DataGridRow) 
                {
                    DataGridRow dataGridRow = (DataGridRow)v;

                    // Toggles rather than sets the value, so details that are already Visible are
                    // collapsed, and collapsed details become Visible.
                    dataGridRow.DetailsVisibility = dataGridRow.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed
                                              : Visibility.Visible;
                    break;
                }
                v = System.Windows.Media.VisualTreeHelper.GetParent(v) as Visual;
            }
        }

        /// <summary>
        /// Same upward search as exp_Expanded, and it also toggles, so collapsing flips the row's
        /// details just as expanding does.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            Visual v = sender as Visual;
            while (v != null)
            {
                if (v is DataGridRow) 
                {
                    DataGridRow dataGridRow = (DataGridRow)v;

                    dataGridRow.DetailsVisibility = dataGridRow.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed
                                              : Visibility.Visible;
                    break;
                }
                v = System.Windows.Media.VisualTreeHelper.GetParent(v) as Visual;
            }
        }

        /// <summary>
        /// Iterative depth-first search using an explicit stack; returns the first element whose
        /// Name equals name, or null when none matches. The root is checked first.
        /// </summary>
        private FrameworkElement FindByName(string name, FrameworkElement root)
        {
            Stack<FrameworkElement> tree = new Stack<FrameworkElement>();
            tree.Push(root);

            while (tree.Count > 0) 
            {
                FrameworkElement current = tree.Pop();

                if (current.Name == name)
                {
                    return current;
                }

                int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(current);
                for (int i = 0; i < count; ++i) 
                {
                    DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(current, i);

                    // Children that are not FrameworkElements are skipped along with their whole
                    // subtree. Because children are pushed in order, the last child is popped and
                    // searched first.
                    if (child is FrameworkElement) tree.Push((FrameworkElement)child);
                }
            }

            return null;
        }
    }
}
