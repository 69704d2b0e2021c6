using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.EstimatesView
{
    /// <summary>
    /// Interaction logic for EstimateLots.xaml
    /// </summary>
    public partial class EstimateLots : UserControl
    {
        /// <summary>
        /// Handlers are attached after InitializeComponent, because the named scroll viewers exist
        /// only then.
        /// </summary>
        public EstimateLots()
        {
            InitializeComponent();
            QuantitiesScrollBar.ScrollChanged += OnQuantitiesScrollChanged;
            DetailsScrollBar.ScrollChanged += OnDetailsScrollChanged;
            StructureScrollBar.ScrollChanged += OnStructureScrollChanged;
        }

        private void OnQuantitiesScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Fai scorrere orizzontalmente il ScrollViewer 2 (destra) in base alla scrollbar 1 (sinistra)
            DetailsScrollBar.ScrollToHorizontalOffset(e.HorizontalOffset);
        }

        /// <summary>
        /// The details area drives two others: its vertical offset moves the structure area and its
        /// horizontal offset moves the summary.
        /// </summary>
        private void OnDetailsScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The structure handler sets this offset back, but WPF raises no ScrollChanged when
            // the offset is already equal, so the loop stops.
            StructureScrollBar.ScrollToVerticalOffset(e.VerticalOffset);
            VaSummaryDetails.ScrollToHorizontalOffset(e.HorizontalOffset);
        }
        private void OnStructureScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Fai scorrere verticalmente il ScrollViewer 2 (destra) in base alla scrollbar 3 (destra)
            DetailsScrollBar.ScrollToVerticalOffset(e.VerticalOffset);
        }
    }
}
