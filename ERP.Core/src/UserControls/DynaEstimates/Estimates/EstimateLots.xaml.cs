/*
 * Keeps the scroll viewers of the estimate lots view aligned. Horizontal scrolling of the
 * quantities pane moves the details pane. The details and structure panes mirror each other
 * vertically, and details also passes its horizontal offset on to the VA summary details element.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.Estimates
{
    /// <summary>
    /// Interaction logic for EstimateLots.xaml
    /// </summary>
    public partial class EstimateLots : UserControl
    {
        public EstimateLots()
        {
            InitializeComponent();

            // The handlers are attached after InitializeComponent because the named viewers exist
            // only once the markup is loaded.
            QuantitiesScrollBar.ScrollChanged += OnQuantitiesScrollChanged;
            DetailsScrollBar.ScrollChanged += OnDetailsScrollChanged;
            StructureScrollBar.ScrollChanged += OnStructureScrollChanged;
        }

        private void OnQuantitiesScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            DetailsScrollBar.ScrollToHorizontalOffset(e.HorizontalOffset);
        }

        private void OnDetailsScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The mutual vertical updates settle: if structure scrolls to 120, details is moved to
            // 120, and its handler then sets structure to 120, which is already its offset, so no
            // further change is raised.
            StructureScrollBar.ScrollToVerticalOffset(e.VerticalOffset);
            VaSummaryDetails.ScrollToHorizontalOffset(e.HorizontalOffset);
        }

        private void OnStructureScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            DetailsScrollBar.ScrollToVerticalOffset(e.VerticalOffset);
        }
    }
}
