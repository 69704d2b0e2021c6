/*
 * Keeps a structure tree and the trees generated inside the estimates items control in step.
 * Scrolling any of them moves the others to the same vertical offset. Expanding or collapsing a
 * node does the same to the node with an equal DataContext in every tree. On first load the
 * control registers routed Expanded and Collapsed handlers on itself and hooks ScrollChanged on
 * each tree's ScrollViewer. It scans the estimate trees again whenever their containers are
 * generated, and two flags stop the changes it makes from re-entering its own handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Estimates.Sections
{
    /// <summary>
    /// Logica di interazione per StructureAndEstimates.xaml
    /// </summary>
    public partial class StructureAndEstimates : UserControl
    {
        /// <summary>
        /// Set while expansion is being copied to other trees, so the Expanded and Collapsed events
        /// raised by those changes are ignored instead of spreading again.
        /// </summary>
        private bool _isSyncingScroll;
        private bool _isSyncingExpansion;
        private ScrollViewer _scrollOriginator;
        /// <summary>
        /// Every ScrollViewer already subscribed to OnAnyScrollViewerScrolled; AttachScrollViewer
        /// checks it so the same viewer is not subscribed twice when containers are generated
        /// again.
        /// </summary>
        private readonly System.Collections.Generic.List<ScrollViewer> _syncedScrollViewers
            = new System.Collections.Generic.List<ScrollViewer>();

        public StructureAndEstimates()
        {
            InitializeComponent();
            // Hooking waits for Loaded because the ScrollViewers inside the tree templates are not
            // yet reachable in the visual tree straight after InitializeComponent.
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Expanded and Collapsed bubble up from any TreeViewItem below this control, so one
            // handler pair covers the structure tree and every estimate tree, including trees
            // created later.
            this.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(OnTreeItemExpandedOrCollapsed));
            this.AddHandler(TreeViewItem.CollapsedEvent, new RoutedEventHandler(OnTreeItemExpandedOrCollapsed));

            AttachScrollViewer(StructureTreeView);

            // ContainersGenerated is raised whenever the ItemsControl finishes creating
            // its item containers, including after ItemsSource replacement.
            EstimatesItemsControl.ItemContainerGenerator.StatusChanged += (s, a) =>
            {
                // StatusChanged fires for other statuses too; only a finished generation pass has
                // containers to search.
                if (EstimatesItemsControl.ItemContainerGenerator.Status
                    == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                {
                    for (int i = 0; i < EstimatesItemsControl.Items.Count; i++)
                    {
                        var container = EstimatesItemsControl.ItemContainerGenerator
                            .ContainerFromIndex(i) as FrameworkElement;
                        // Items that have no container yet are skipped.
                        if (container is null)
                        {
                            continue;
                        }

                        var tv = FindVisualChild<TreeView>(container);
                        if (tv is not null)
                        {
                            AttachScrollViewer(tv);
                        }
                    }
                }
            };

            // Unsubscribing makes this setup run once, so a later Loaded does not add duplicate
            // routed handlers or another StatusChanged handler.
            this.Loaded -= OnLoaded;
        }

        private void OnTreeItemExpandedOrCollapsed(object sender, RoutedEventArgs e)
        {
            if (_isSyncingExpansion)
            {
                return;
            }

            // OriginalSource is the TreeViewItem that changed, while sender is this control, where
            // the handler was added.
            var original = e.OriginalSource as TreeViewItem;

            if (original is not null)
            {
                // The flag is set before other items change, because each change raises its own
                // Expanded or Collapsed event that would otherwise come back here.
                _isSyncingExpansion = true;
                var dataContext = original.DataContext;
                var isExpanded = original.IsExpanded;

                // The originating tree is included too, but its matching item already has the new
                // state, so the inequality check leaves it alone.
                foreach (var tv in GetAllTreeViews())
                {
                    if (tv is not null)
                    {
                        // Nodes are matched with Equals on their DataContext, so a node is found
                        // in another tree only if that tree is bound to an equal data object.
                        var item = FindTreeViewItemByDataContext(tv, dataContext);
                        if (item is not null && item.IsExpanded != isExpanded)
                        {
                            item.IsExpanded = isExpanded;
                        }
                    }
                }

                _isSyncingExpansion = false;
            }
        }

        private void AttachScrollViewer(TreeView tree)
        {
            var sv = GetScrollViewer(tree);
            if (sv is not null && !_syncedScrollViewers.Contains(sv))
            {
                sv.ScrollChanged += OnAnyScrollViewerScrolled;
                _syncedScrollViewers.Add(sv);
            }
        }

        private void OnAnyScrollViewerScrolled(object sender, ScrollChangedEventArgs e)
        {
            if (_isSyncingScroll)
            {
                return;
            }

            // Any ScrollChanged raised while the loop below runs returns at once, so a scroll is
            // not echoed back into the loop.
            _isSyncingScroll = true;

            _scrollOriginator = sender as ScrollViewer;

            foreach (var sv in _syncedScrollViewers)
            {
                if (sv != _scrollOriginator)
                {
                    // Only the vertical offset is copied: if one tree scrolls to 120, every other
                    // viewer is asked to scroll to 120.
                    sv.ScrollToVerticalOffset(e.VerticalOffset);
                }
            }

            _isSyncingScroll = false;
        }

        private System.Collections.Generic.IEnumerable<TreeView> GetAllTreeViews()
        {
            // StructureTreeView always comes first, then one tree for each estimates item that has
            // a container.
            yield return StructureTreeView;
            foreach (var tv in FindTreeViewsInItemsControl(EstimatesItemsControl))
            {
                yield return tv;
            }
        }

        private System.Collections.Generic.IEnumerable<TreeView> FindTreeViewsInItemsControl(ItemsControl itemsControl)
        {
            foreach (var item in itemsControl.Items)
            {
                var container = itemsControl.ItemContainerGenerator.ContainerFromItem(item);
                // An item with no generated container adds no tree, so it takes no part in
                // expansion syncing.
                if (container is null)
                {
                    continue;
                }

                var tv = FindVisualChild<TreeView>(container);
                if (tv is not null)
                {
                    yield return tv;
                }
            }
        }

        /// <summary>
        /// Searches depth-first down the item hierarchy for the first container whose DataContext
        /// equals the given one, returning null for a null parent or when nothing matches.
        /// </summary>
        private TreeViewItem FindTreeViewItemByDataContext(ItemsControl parent, object dataContext)
        {
            if (parent is null)
            {
                return null;
            }

            foreach (var item in parent.Items)
            {
                var container = parent.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (container is not null)
                {
                    if (Equals(container.DataContext, dataContext))
                    {
                        return container;
                    }

                    // Applying the template and updating layout lets the container create its
                    // child containers before the recursion looks for them.
                    container.ApplyTemplate();
                    container.UpdateLayout();

                    var found = FindTreeViewItemByDataContext(container, dataContext);
                    if (found is not null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Each child is tested and then searched below before its next sibling, so the first T in
        /// that depth-first order is returned, or null if there is none.
        /// </summary>
        private T FindVisualChild<T>(System.Windows.DependencyObject parent) where T : System.Windows.DependencyObject
        {
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);

                if (child is T match)
                {
                    return match;
                }

                var descendant = FindVisualChild<T>(child);
                if (descendant is not null)
                {
                    return descendant;
                }
            }

            return null;
        }

        private ScrollViewer GetScrollViewer(System.Windows.DependencyObject root)
        {
            // The root itself counts, so passing a ScrollViewer returns that viewer; otherwise the
            // first one found depth-first is returned.
            if (root is ScrollViewer sv)
            {
                return sv;
            }

            int childCount = System.Windows.Media.VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < childCount; i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(root, i);
                var result = GetScrollViewer(child);
                if (result is not null)
                {
                    return result;
                }
            }

            return null;
        }
    }
}
