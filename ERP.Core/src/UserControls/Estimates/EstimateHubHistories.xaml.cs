/*
 * Code-behind for the estimate history view; it only loads its XAML and uses the data context it
 * inherits.
 */
using ERP.Core.ViewModels.Estimates;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Estimates
{
    /// <summary>
    /// Interaction logic for EstimateHubHistories.xaml
    /// </summary>
    public partial class EstimateHubHistories : UserControl
    {
        public EstimateHubHistories()
        {
            InitializeComponent();
        }
    }
}
