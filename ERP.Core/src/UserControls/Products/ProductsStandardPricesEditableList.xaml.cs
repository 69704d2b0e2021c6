/*
 * Hosts the inline-editable standard prices list, whose DataContext is always a new
 * ProductsInlineEditableListViewModel, and moves keyboard focus into the selected row's editor.
 * When Tab is released or a mouse button is released over the list, the handlers get the selected
 * row's container, store it in SelectedItem, search its visual tree for a TextBox named TextBox
 * and queue focus to it. SelectedItem keeps focus from being reset while the selection stays on
 * the same row.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ERP.Core.UserControls.Products
{
    public partial class ProductsStandardPricesEditableList : UserControl, DynaUserControl
    {
        public ProductsStandardPricesEditableList()
        {
            DataContext = new ProductsInlineEditableListViewModel(true);
            InitializeComponent();
        }

        public ListViewItem SelectedItem { get; set; }
        private void ListView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab && ListView.SelectedIndex != -1)
            {
                // Refocus only when no row has been handled yet or the selection has moved to
                // another item, so repeated Tab presses inside one row are left alone.
                if (SelectedItem == null || ListView.SelectedItem != SelectedItem.Content)
                {
                    var container = ListView.ItemContainerGenerator;
                    // ContainerFromIndex returns null if the row's container is not generated yet;
                    // GetDescendantByType then returns null and nothing is focused.
                    ListViewItem viewItem = (ListViewItem)container.ContainerFromIndex(ListView.SelectedIndex);
                    SelectedItem = viewItem;

                    if (GetDescendantByType(viewItem, typeof(TextBox), "TextBox") is TextBox child)
                    {
                        Focus(child);
                    }
                }
            }
        }

        private void ListView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (ListView.SelectedIndex != -1)
            {
                if (SelectedItem == null || ListView.SelectedItem != SelectedItem.Content)
                {
                    var container = ListView.ItemContainerGenerator;
                    ListViewItem viewItem = (ListViewItem)container.ContainerFromIndex(ListView.SelectedIndex);
                    SelectedItem = viewItem;

                    if (GetDescendantByType(viewItem, typeof(TextBox), "TextBox") is TextBox child)
                    {
                        Focus(child);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search that returns the first visual whose exact runtime type equals type
        /// and whose Name equals name; subclasses of type do not match.
        /// </summary>
        public static Visual GetDescendantByType(Visual element, Type type, string name)
        {
            if (element == null)
            {
                return null;
            }
            if (element.GetType() == type)
            {
                if (element is FrameworkElement frameworkElement && frameworkElement.Name == name)
                {
                    return frameworkElement;
                }
            }
            Visual foundElement = null;
            // ApplyTemplate builds any pending template so its children exist before they are
            // counted.
            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByType(visual, type, name);
                if (foundElement != null)
                {
                    break;
                }
            }

            return foundElement;
        }

        public void Focus(UIElement element)
        {
            // Focus is queued at Input priority, so it runs after the current event handler has
            // returned rather than inside it.
            element.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(delegate ()
            {
                element.Focus();
            }));
        }
    }
}
