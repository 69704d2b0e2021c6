/*
 * Hosts the multi-BOM estimate hub, built from a MultiBom or from an estimate id with an edit
 * mode, each creating a MultiEstimateHubViewModel. The content, components and histories toggles
 * select transitioner pages 0, 1 and 2. Both constructors check the content toggle so page 0 shows
 * first.
 */
using ERP.Core.ViewModels.Estimates;
using ERP.Database;
using ERP.Domain.Estimates;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Estimates
{
    /// <summary>
    /// Interaction logic for MultiEstimateHub.xaml
    /// </summary>
    public partial class MultiEstimateHub : UserControl
    {
        public MultiEstimateHub(MultiBom multiBom)
        {
            // Set before InitializeComponent so the elements the XAML creates start under this
            // view model.
            this.DataContext = new MultiEstimateHubViewModel(multiBom);
            
            InitializeComponent();

            this.EstimateContent.IsChecked = true;
        }

        public MultiEstimateHub(int estimateId, EstimateEditMode estimateEditMode)
        {
            this.DataContext = new MultiEstimateHubViewModel(estimateId, estimateEditMode);
            
            InitializeComponent();

            this.EstimateContent.IsChecked = true;
        }

        private void EstimateContent_Checked(object sender, RoutedEventArgs e)
        {
            this.Transitioner.SelectedIndex = 0;
        }

        private void ComponentsContent_Checked(object sender, RoutedEventArgs e)
        {
            this.Transitioner.SelectedIndex = 1;
        }

        private void HistoriesContent_Checked(object sender, RoutedEventArgs e)
        {
            this.Transitioner.SelectedIndex = 2;
        }
    }
}
