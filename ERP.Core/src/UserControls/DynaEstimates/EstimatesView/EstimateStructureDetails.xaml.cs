/*
 * Code-behind for the estimate structure view: it loads the XAML and sets no DataContext, leaving
 * binding data to outside code.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.EstimatesView
{
    /// <summary>
    /// Interaction logic for EstimateStructureDetails.xaml
    /// </summary>
    public partial class EstimateStructureDetails : UserControl
    {
        public EstimateStructureDetails()
        {
            InitializeComponent();
        }

    }
}
