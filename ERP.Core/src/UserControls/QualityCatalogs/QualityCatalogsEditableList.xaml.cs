/*
 * Hosts the editable quality-catalog list, always backed by its own
 * QualityCatalogsEditableListViewModel. Two expander handlers open or close the details pane of
 * the DataGrid row that holds the expander. FindByName searches the visual tree for an element
 * with a given name.
 */
namespace ERP.Core.UserControls.QualityCatalogs
{
    using ERP.Core.ViewModels;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// <para in="es">
    /// Lógica de interacción para QualityCatalogsEditableList.xaml
    /// </para>
    /// <para in="en">
    /// Logic for interaction with QualityCatalogsEditableList.xaml
    /// </para>
    /// </summary>
    public partial class QualityCatalogsEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        /// <para in="es">
        /// Inicializa una nueva instancia de la clase <see cref="QualityCatalogsEditableList"/> .
        /// </para>
        /// <para in="en">
        /// It initializes a new instance of the <see cref="QualityCatalogsEditableList"/>  class.
        /// </para>
        /// </summary>
        public QualityCatalogsEditableList()
        {
            // Takes no arguments; the view model is set before InitializeComponent so bindings
            // resolve when they are created.
            this.DataContext = new QualityCatalogsEditableListViewModel(true);
            this.InitializeComponent();
        }

        /// <summary>
        /// Walks up from the sender with VisualTreeHelper.GetParent to the enclosing DataGridRow
        /// and flips its DetailsVisibility; if no row is found, the loop ends at the root and
        /// nothing changes.
        /// </summary>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            var parent = (sender as Visual);

            while (parent != null)
            {
                if (parent is DataGridRow)
                {
                    var row = (DataGridRow)parent;

                    // Flips the current state instead of setting Visible, so a row at Collapsed
                    // becomes Visible and a row at Visible becomes Collapsed.
                    row.DetailsVisibility = (row.DetailsVisibility == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }

                parent = VisualTreeHelper.GetParent(parent) as Visual;
            }
        }

        /// <summary>
        /// Same upward walk and toggle as exp_Expanded, so a collapse hides the details that an
        /// earlier expand showed.
        /// </summary>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            var parent = (sender as Visual);

            while (parent != null)
            {
                if (parent is DataGridRow)
                {
                    var row = (DataGridRow)parent;

                    row.DetailsVisibility = (row.DetailsVisibility == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }

                parent = VisualTreeHelper.GetParent(parent) as Visual;
            }
        }

        /// <summary>
        /// Depth-first search by Name using an explicit stack; returns the first match, or null
        /// when no element matches. root must not be null, since its Name is read without a check.
        /// </summary>
        private FrameworkElement FindByName(string name, FrameworkElement root)
        {
            var stack = new Stack<FrameworkElement>();
            stack.Push(root);

            while (stack.Count > 0)
            {
                var current = stack.Pop();

                if (current.Name == name)
                {
                    return current;
                }

                var count = VisualTreeHelper.GetChildrenCount(current);

                // Children are pushed in index order, so the last child is popped and searched
                // before its earlier siblings.
                for (var i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);

                    // Only FrameworkElement children are pushed, since Name is read from that
                    // type.
                    if (child is FrameworkElement frameworkElement)
                    {
                        stack.Push(frameworkElement);
                    }
                }
            }

            return null;
        }
    }
}
