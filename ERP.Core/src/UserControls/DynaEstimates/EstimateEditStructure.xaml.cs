/*
 * Keeps three scroll viewers aligned: horizontal scrolling of the quantities pane drives the
 * details pane, and vertical scrolling is mirrored both ways between the details and structure
 * panes.
 */
namespace ERP.Core.UserControls.DynaEstimates
{
    using System.Windows.Controls;

    public partial class EstimateEditStructure
    {
        public EstimateEditStructure()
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

		/// <summary>
		/// Besides moving the structure pane, the details pane also pushes its horizontal offset to
		/// the summary details viewer.
		/// </summary>
		private void OnDetailsScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			StructureScrollBar2.ScrollToVerticalOffset(e.VerticalOffset);
			VaSummaryDetails.ScrollToHorizontalOffset(e.HorizontalOffset);
		}

		private void OnStructureScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			DetailsScrollBar2.ScrollToVerticalOffset(e.VerticalOffset);
		}
    }
}
