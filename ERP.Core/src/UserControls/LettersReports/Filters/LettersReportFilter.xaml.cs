using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.LettersReports.Filters
{
    /// <summary>
    ///     Interaction logic for LettersReportFilter.xaml
    /// </summary>
    public partial class LettersReportFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// The view model is set before InitializeComponent so the CC list binding resolves against
        /// it from the first layout pass.
        /// </summary>
        public LettersReportFilter()
        {
            // Bind Data Context
            DataContext = new LettersReportViewModel();

            // Initialize  
            InitializeComponent();
        }

        /// <summary>
        /// Handles TextChanged event on CC textboxes.
        /// Updates the CC recipients list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CCTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;

            // Tag holds the item's AlternationIndex, which equals its list position because
            // AlternationCount tracks the list count. Replacing only on a real change keeps the
            // remove/insert below from refiring for the binding's own update.
            if (textBox.Text != (DataContext as LettersReportViewModel).CcnRecipientsList[int.Parse(textBox.Tag.ToString())])
            {
                // Parse textbox Tag to "int" to get its index position
                int.TryParse(textBox.Tag.ToString(), out var index);

                (DataContext as LettersReportViewModel)
                    .CcnRecipientsList.RemoveAt(index);

                (DataContext as LettersReportViewModel)
                    .CcnRecipientsList.Insert(index, textBox.Text.Trim());
            }
        }
    }
}
