/*
 * Code-behind for a panel holding two expanders whose grid columns resize on every expand or
 * collapse so the open side gets the room. Two buttons open both expanders, and a combo box's list
 * is shut as soon as it opens.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders.Add
{
    public partial class Body : UserControl, SolmelioUserControl
    {
        /// <summary>
        /// Width for the closed side while the other side is open: a fixed 50 pixels, not zero.
        /// </summary>
        private GridLength _noWidth = new GridLength(50, GridUnitType.Pixel);
        /// <summary>
        /// Width for the only open side; next to a pixel column it takes all the remaining width.
        /// </summary>
        private GridLength _fullWidth = new GridLength(100, GridUnitType.Star);
        /// <summary>
        /// Two columns at 50* share the width equally; used when both expanders are open or both
        /// are closed.
        /// </summary>
        private GridLength _halfWidth = new GridLength(50, GridUnitType.Star);

        public Body()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Closing the list in its own opened event means no item can be picked from the drop-down.
        /// </summary>
        private void CitiesCombo_DropDownOpened(object sender, System.EventArgs e)
        {
            var comboBox = sender as ComboBox;
            comboBox.IsDropDownOpen = false;
        }



        private void DialogHost_DialogClosing(object sender,
            MaterialDesignThemes.Wpf.DialogClosingEventArgs eventArgs)
        {
            if (!Equals(eventArgs.Parameter, true)) return;
        }


        private void LeftExpander_Expanded(object sender, RoutedEventArgs e)
        {
            if (RightExpander != null)
                if (RightExpander.IsExpanded)
                {
                    ColumnOne.Width = ColumnThree.Width = _halfWidth;
                }
                else
                {
                    ColumnOne.Width = _fullWidth;
                    ColumnThree.Width = _noWidth;
                }
        }

        /// <summary>
        /// Mirror case: if the right side is open it takes the remaining width (50 px/100*),
        /// otherwise both columns go back to equal halves.
        /// </summary>
        private void LeftExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            if (RightExpander.IsExpanded)
            {
                ColumnOne.Width = _noWidth;
                ColumnThree.Width = _fullWidth;
            }
            else
            {
                ColumnOne.Width = ColumnThree.Width = _halfWidth;
            }
        }

        /// <summary>
        /// Same rule as LeftExpander_Expanded with the sides swapped, and the same guard against an
        /// unassigned LeftExpander.
        /// </summary>
        private void RightExpander_Expanded(object sender, RoutedEventArgs e)
        {
            if (LeftExpander != null)
                if (LeftExpander.IsExpanded)
                {
                    ColumnThree.Width = ColumnOne.Width = _halfWidth;
                }
                else
                {
                    ColumnOne.Width = _noWidth;
                    ColumnThree.Width = _fullWidth;
                }
        }

        private void RightExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            if (LeftExpander.IsExpanded)
            {
                ColumnOne.Width = _fullWidth;
                ColumnThree.Width = _noWidth;
            }
            else
            {
                ColumnOne.Width = ColumnThree.Width = _halfWidth;
            }
        }

        private void LockToProductionButton_Click(object sender, RoutedEventArgs e)
        {
            LeftExpander.IsExpanded = RightExpander.IsExpanded = true;
        }

        private void LockToSalesButton_Click(object sender, RoutedEventArgs e)
        {
            LeftExpander.IsExpanded = RightExpander.IsExpanded = true;
        }
    }
}
