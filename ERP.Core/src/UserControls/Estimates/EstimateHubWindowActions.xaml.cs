/*
 * Code-behind for the estimate hub window actions view, which only loads its XAML and inherits its
 * data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Estimates
{
    /// <summary>
    /// Interaction logic for EstimateHubWindowActions.xaml
    /// </summary>
    public partial class EstimateHubWindowActions : UserControl
    {
        public EstimateHubWindowActions()
        {
            InitializeComponent();
        }
    }
}
