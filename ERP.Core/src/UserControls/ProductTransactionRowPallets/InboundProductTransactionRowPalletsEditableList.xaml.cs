/*
 * Drives focus inside an editable pallet list with two list views, _PalletsList and ListListView.
 * When a row is selected by a Tab key-up or a mouse-up, the handlers take that row's container,
 * search it with GetDescendantByType for a TextBox named "TextBox" and pass it to Focus, which
 * defers the call through the dispatcher. All four handlers share SelectedItem, so repeat events
 * on the row already handled leave focus where it is.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ERP.Core.UserControls.ProductTransactionRowPallets
{
    public partial class InboundProductTransactionRowPalletsEditableList : System.Windows.Controls.UserControl, DynaUserControl
    {
        /// <summary>
        /// Holds the row container last handled by either list; its Content is compared with the
        /// list's selected data item, so switching to a row in the other list always counts as new.
        /// </summary>
        public ListViewItem SelectedItem { get; set; }
        /// <summary>
        /// A call with no argument binds to the parameterless overload, because C# prefers the
        /// candidate that needs no default values; this view model is only created when
        /// shouldPaginate is passed explicitly.
        /// </summary>
        public InboundProductTransactionRowPalletsEditableList(bool shouldPaginate = true)
        {
            this.DataContext = new ProductTransactionRowPalletsEditableListViewModel(shouldPaginate);
            this.InitializeComponent();
        }
        public InboundProductTransactionRowPalletsEditableList()
        {
            this.InitializeComponent();
        }

        private void IconsListViewKeyUp(object sender, KeyEventArgs e)
        {
            // SelectedIndex -1 means no row is selected, and skipping it keeps ContainerFromIndex
            // from being asked for an index that does not exist.
            if (e.Key == Key.Tab && _PalletsList.SelectedIndex != -1)
            {
                if (SelectedItem == null || _PalletsList.SelectedItem != SelectedItem.Content)
                {
                    ItemContainerGenerator gen = _PalletsList.ItemContainerGenerator;

                    // ContainerFromIndex returns null when the row's container is not generated;
                    // GetDescendantByType then returns null, nothing is focused, and SelectedItem
                    // stays null so the next event retries.
                    var item = (ListViewItem)gen.ContainerFromIndex(_PalletsList.SelectedIndex);
                    SelectedItem = item;

                    // The match is on exact type and name, so a TextBox subclass or a TextBox with
                    // another name is not focused.
                    var textBox = GetDescendantByType(item, typeof(TextBox), "TextBox") as TextBox;
                    if (textBox != null)
                        Focus(textBox);
                }
            }
        }

        /// <summary>
        /// Same steps as IconsListViewKeyUp, applied to ListListView.
        /// </summary>
        private void ListListViewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab && ListListView.SelectedIndex != -1)
            {
                if (SelectedItem == null || ListListView.SelectedItem != SelectedItem.Content)
                {
                    ItemContainerGenerator gen = ListListView.ItemContainerGenerator;

                    var item = (ListViewItem)gen.ContainerFromIndex(ListListView.SelectedIndex);
                    SelectedItem = item;

                    var textBox = GetDescendantByType(item, typeof(TextBox), "TextBox") as TextBox;
                    if (textBox != null)
                        Focus(textBox);
                }
            }
        }

        /// <summary>
        /// Like the Tab handler but with no key check, so releasing any mouse button over a list
        /// with a selection triggers it.
        /// </summary>
        private void IconsListViewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_PalletsList.SelectedIndex != -1)
            {
                if (SelectedItem == null || _PalletsList.SelectedItem != SelectedItem.Content)
                {
                    ItemContainerGenerator gen = _PalletsList.ItemContainerGenerator;

                    var item = (ListViewItem)gen.ContainerFromIndex(_PalletsList.SelectedIndex);
                    SelectedItem = item;

                    var textBox = GetDescendantByType(item, typeof(TextBox), "TextBox") as TextBox;
                    if (textBox != null)
                        Focus(textBox);
                }
            }
        }

        /// <summary>
        /// Same steps as IconsListViewMouseUp, applied to ListListView.
        /// </summary>
        private void ListListViewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (ListListView.SelectedIndex != -1)
            {
                if (SelectedItem == null || ListListView.SelectedItem != SelectedItem.Content)
                {
                    ItemContainerGenerator gen = ListListView.ItemContainerGenerator;

                    var item = (ListViewItem)gen.ContainerFromIndex(ListListView.SelectedIndex);
                    SelectedItem = item;

                    var textBox = GetDescendantByType(item, typeof(TextBox), "TextBox") as TextBox;
                    if (textBox != null)
                        Focus(textBox);
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search returning the first element of exactly the given type
        /// whose Name equals name, or null when element is null or nothing matches.
        /// </summary>
        public static Visual GetDescendantByType(Visual element, Type type, string name)
        {
            if (element == null)
                return null;
            // Comparing GetType() for equality rejects derived types; a same-type element with
            // another name is not returned, but its children are still searched.
            if (element.GetType() == type)
            {
                var fe = element as FrameworkElement;
                if (fe != null && fe.Name == name)
                {
                    return fe;
                }
            }
            Visual foundElement = null;
            // ApplyTemplate builds templated children that may not exist yet, so the child count
            // below includes them.
            if (element is FrameworkElement)
                (element as FrameworkElement).ApplyTemplate();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                // A child that is not a Visual becomes null here and is turned away by the null
                // check at the top of the recursive call.
                var visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByType(visual, type, name);
                if (foundElement != null)
                    break;
            }
            return foundElement;
        }

        /// <summary>
        /// The focus request is queued, so any return value of Focus is lost and the element is
        /// focused only when the queued call runs.
        /// </summary>
        public void Focus(UIElement element)
        {
            // Input priority queues the call to run after the current key-up or mouse-up handler
            // has returned, rather than focusing in the middle of it.
            element.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input,
                new System.Threading.ThreadStart(delegate { element.Focus(); }));
        }
    }
}
