/*
 * A grid cell that hosts one widget's content in a Grid named WidgetContent and exposes the item
 * data of the placeholder it was built for. Callers switch its mode through SetCellEditMode and
 * SetEditState, which show or hide the edit-mode, move/resize and remove buttons and enable or
 * disable the hosted child control. The mouse-move handlers of the three buttons clear any cursor
 * override and mark the event handled. Init is called once on first load and does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ERP.Core.UserControls.ItemsGrid
{
    /// <summary>
    ///     Interaction logic for ItemCell.xaml
    /// </summary>
    public partial class ItemCell : UserControl, DynaUserControl
    {
        /// <summary>
        /// May be null, in which case WdgInstanceData returns null.
        /// </summary>
        private readonly ItemPlaceholder wdgPlaceHolder;

        public ItemCell(ItemPlaceholder wdgPlaceHolder)
        {
            //create Components
            InitializeComponent();

            this.wdgPlaceHolder = wdgPlaceHolder;

            // Logs the type name of the current data context, or "NULL" when none is set yet.
            Console.WriteLine("----------- WdgContainer DataContex {0}",
                DataContext != null ? DataContext.GetType().FullName : "NULL");

            Loaded += OnLoad;
        }


        private void OnLoad(object sender, RoutedEventArgs e)
        {
            //init
            Init();

            //unreg 'Loaded' event to prevent multiple triggers of init method
            Loaded -= OnLoad;
        }

        public void Init()
        {
        }

        public ItemData WdgInstanceData => wdgPlaceHolder?.WidgetData;

        /// <summary>
        /// Marking the event handled stops it reaching handlers further along the route, so the
        /// cell's ancestors don't react to moves over this button.
        /// </summary>
        private void WidgetRemoveButton_MouseMove(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
            e.Handled = true;
        }

        private void WidgetMoveResizeModeButton_MouseMove(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
            e.Handled = true;
        }

        private void WidgetEditModeButton_MouseMove(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
            e.Handled = true;
        }


        private void SetButtonVisibility(Button button, bool isVisible)
        {
            button.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        public UserControl WidgetContentChild
        {
            get
            {
                // Returns null when the Grid is missing or empty; only the first child counts as
                // content, and the cast throws if that child isn't a UserControl.
                var wrappedChild = FindName("WidgetContent") as Grid;
                return wrappedChild?.Children != null && wrappedChild.Children.Count > 0
                    ? (UserControl)wrappedChild.Children[0]
                    : null;
            }
        }

        /// <summary>
        /// true hides the edit-mode button, shows move/resize and enables the child; false does the
        /// reverse and disables the child; null hides both buttons and leaves the child's enabled
        /// state alone.
        /// </summary>
        public void SetCellEditMode(bool? isCellEditMode)
        {
            if (isCellEditMode != null)
            {
                SetButtonVisibility(WidgetEditModeButton, !(bool)isCellEditMode);
                SetButtonVisibility(WidgetMoveResizeModeButton, (bool)isCellEditMode);

                var childControl = WidgetContentChild;
                if (childControl != null) childControl.IsEnabled = (bool)isCellEditMode;
            }
            else
            {
                SetButtonVisibility(WidgetEditModeButton, false);
                SetButtonVisibility(WidgetMoveResizeModeButton, false);
            }
        }

        /// <summary>
        /// canEdit true shows the remove button and disables the child, the opposite sense to
        /// SetCellEditMode, so whichever method runs last decides IsEnabled.
        /// </summary>
        public void SetEditState(bool canEdit)
        {
            SetButtonVisibility(WidgetRemoveButton, canEdit);

            var childControl = WidgetContentChild;
            if (childControl != null) childControl.IsEnabled = !canEdit;
        }
    }
}
