/*
 * Code-behind for the deliveries report list. After loading the markup, the constructor searches
 * the visual tree under ListDynaGrid for its first ScrollViewer. GetDescendantByType does that
 * search depth-first, recursing child by child and returning the first match it reaches.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
 
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DeliveriesReports.DynamicLists
{
    /// <summary>
    ///     Lógica de interacción para DeliveriesReportDynamicList.xaml
    /// </summary>
    public partial class DeliveriesReportDynamicList : UserControl, DynaUserControl
    {
        public DeliveriesReportDynamicList()
        {
            InitializeComponent();
            SyncScrollViewers();
        }

        private void SyncScrollViewers()
        {
            var innerListDynaGrid = GetDescendantByType(ListDynaGrid, typeof(ScrollViewer)) as ScrollViewer;
        }

        /// <summary>
        /// Matches only the exact runtime type, so a subclass of ScrollViewer would not be
        /// returned. Applying each FrameworkElement's template first builds its templated children,
        /// so VisualTreeHelper can count and walk them.
        /// </summary>
        public static Visual GetDescendantByType(Visual element, Type type)
        {
            if (element == null)
            {
                return null;
            }
            if (element.GetType() == type)
            {
                return element;
            }
            Visual foundElement = null;
            if (element is System.Windows.FrameworkElement)
            {
                (element as System.Windows.FrameworkElement).ApplyTemplate();
            }
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                // The as-cast gives null for a child that is not a Visual, and the null check at
                // the top then returns null for that branch.
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByType(visual, type);
                if (foundElement != null)
                {
                    break;
                }
            }
            return foundElement;
        }
    }
}
