/*
 * Keeps the filter box caret at the end of its text after each change, and keeps the content area
 * from getting shorter than the tallest height it has reached.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    public partial class SearchList
    {
        public SearchList()
        {
            InitializeComponent();
        }

        private void MixedFilterTextBox_TextChanged(
            object sender, 
            TextChangedEventArgs e)
        {
            // Moves the caret to the end with nothing selected. For example, text "abc" gives
            // SelectionStart 3.
            this.MixedFilterTextBox.SelectionStart = this.MixedFilterTextBox.Text.Length;
            this.MixedFilterTextBox.SelectionLength = 0;
        }

        private void ContentControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // MinHeight becomes the larger of the new and previous heights. For example, growing
            // from 100 to 150 sets it to 150, and a change from 150 down to 120 also sets it to
            // 150.
            if (e.NewSize.Height > e.PreviousSize.Height)
            {
                (sender as ContentControl).MinHeight = e.NewSize.Height;
            }
            else
            {
                (sender as ContentControl).MinHeight = e.PreviousSize.Height;
            }

            e.Handled = true;
        }
    }
}
