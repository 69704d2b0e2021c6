/*
 * Keeps the structure view's scroll viewers in step: the quantities pane drives the details pane
 * horizontally, and the details pane drives the summary details viewer horizontally.
 */
namespace ERP.Core.UserControls.DynaEstimates
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for EstimateViewStructure.xaml
    /// </summary>
    public partial class EstimateViewStructure
    {
        public EstimateViewStructure()
        {
            InitializeComponent();

			QuantitiesScrollBar2.ScrollChanged += OnQuantitiesScrollChanged;
			DetailsScrollBar2.ScrollChanged += OnDetailsScrollChanged;
			StructureScrollBar2.ScrollChanged += OnStructureScrollChanged;
		}

		private void OnQuantitiesScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			DetailsScrollBar2.ScrollToHorizontalOffset(e.HorizontalOffset);
		}

		private void OnDetailsScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			StructureScrollBar2.ScrollToVerticalOffset(e.VerticalOffset);
			VaSummaryDetails.ScrollToHorizontalOffset(e.HorizontalOffset);
		}

		/// <summary>
		/// Paired with the details handler, so vertical scrolling in either the structure or
		/// details pane moves the other to the same offset.
		/// </summary>
		private void OnStructureScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			DetailsScrollBar2.ScrollToVerticalOffset(e.VerticalOffset);
		}
	}
}
