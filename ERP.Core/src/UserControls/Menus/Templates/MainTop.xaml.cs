/*
 * Top menu bar that scrolls sideways and shows left and right arrow buttons only when they are
 * needed. When the ScrollViewer named Toggle loads, its template's horizontal scroll bar is looked
 * up and stored. From then on every size or scroll change calls UpdateHorizontalScrollBarButtons,
 * which compares the width of the menu items with the space available and shows or collapses each
 * arrow. The arrows page the viewer left or right, which raises a scroll change and so updates
 * them again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace ERP.Core.UserControls.Menus.Templates
{
    /// <summary>
    /// Logica di interazione per MainTop.xaml
    /// </summary>
    public partial class MainTop : UserControl, DynaUserControl
    {
        public MainTop()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Null until Toggle_Loaded runs, which is why the update method does nothing before then.
        /// </summary>
        private ScrollBar _horizontalScrollBar;
        private RepeatButton _leftButton, _rightButton;

        private void Toggle_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollViewer Toggle = sender as ScrollViewer;

            // Template.FindName only works once the template has been applied, which is why this
            // lookup waits for the Loaded event.
            this._horizontalScrollBar = Toggle.Template.FindName("PART_HorizontalScrollBar", Toggle) as ScrollBar;
            this._leftButton = this._horizontalScrollBar.Template.FindName("PART_LeftButton", this._horizontalScrollBar) as RepeatButton;
            this._rightButton = this._horizontalScrollBar.Template.FindName("PART_RightButton", this._horizontalScrollBar) as RepeatButton;
            this.UpdateHorizontalScrollBarButtons();
        }

        private void Toggle_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdateHorizontalScrollBarButtons();
        }

        private void Toggle_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            this.UpdateHorizontalScrollBarButtons();
        }

        private void LeftButton_Click(object sender, RoutedEventArgs e)
        {
            this.Toggle.PageLeft();
        }

        private void RightButton_Click(object sender, RoutedEventArgs e)
        {
            this.Toggle.PageRight();
        }

        private void UpdateHorizontalScrollBarButtons()
        {
            // Size or scroll events that arrive before Loaded are ignored.
            if (this._horizontalScrollBar == null)
                return;

            double totalWidth = 0;

            foreach (object item in this.MainTopMenuItems.Items)
            {
                FrameworkElement container = this.MainTopMenuItems.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;

                if (container != null)
                {
                    // Each generated container adds its width plus 20; items whose containers are
                    // not yet generated add nothing. Example: items 100 and 150 wide give 120 +
                    // 170 = 290.
                    totalWidth += container.ActualWidth + 20;
                }
            }

            // The arrow buttons' widths are added back when they are visible, so the comparison
            // uses the full strip. Example: 250 for the items and 30 for a visible left arrow
            // gives 280.
            var toggleWidth = this.MainTopMenuItems.ActualWidth;

            if (this.LeftButton.Visibility == Visibility.Visible)
                toggleWidth = toggleWidth + this.LeftButton.Width;

            if (this.RightButton.Visibility == Visibility.Visible)
                toggleWidth = toggleWidth + this.RightButton.Width;

            // With 280 < 290 from the examples above the menu overflows, so each arrow is shown
            // unless the scroll bar already sits at that end; at Value == Minimum only the right
            // arrow stays visible.
            if (toggleWidth < totalWidth)
            {
                bool leftDone = false, rightDone = false;

                if (this._horizontalScrollBar != null)
                {
                    if (this._horizontalScrollBar.Value == this._horizontalScrollBar.Maximum)
                    {
                        rightDone = true;
                    }

                    if (this._horizontalScrollBar.Value == this._horizontalScrollBar.Minimum)
                    {
                        leftDone = true;
                    }
                }


                if (leftDone == true)
                    this.LeftButton.Visibility = Visibility.Collapsed;
                else
                    this.LeftButton.Visibility = Visibility.Visible;

                if (rightDone == true)
                    this.RightButton.Visibility = Visibility.Collapsed;
                else
                    this.RightButton.Visibility = Visibility.Visible;

            }
            else
            {
                // When everything fits, both arrows are hidden regardless of the scroll position.
                this.LeftButton.Visibility = Visibility.Collapsed;
                this.RightButton.Visibility = Visibility.Collapsed;
            }
        }
    }
}
