using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.EstimatesView
{
    /// <summary>
    /// Interaction logic for EstimatesList.xaml
    /// </summary>
    public partial class EstimatesList : UserControl
    {
        /// <summary>
        /// Data context is inherited from the parent element.
        /// </summary>
        public EstimatesList()
        {
            InitializeComponent();
        }
    }
}
