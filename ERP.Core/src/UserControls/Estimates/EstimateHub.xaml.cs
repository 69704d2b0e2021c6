/*
 * Hosts an estimate hub view whose content and history toggles switch a transitioner between its
 * first and second pages. Three constructors build an EstimateHubViewModel: from a BOM with
 * optional customer, series and prototype callback, from an existing domain hub, or from an
 * estimate id and edit mode. The parameterless one sets no data context. Each constructor loads
 * the XAML and then checks the content toggle so page 0 shows first.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Estimates
{
    /// <summary>
    /// Interaction logic for EstimateHub.xaml
    /// </summary>
    public partial class EstimateHub : UserControl
    {
        public EstimateHub(Database.Bom bom, int? customerId = null, int? seriesId = null, Func<Task> prototypeCallBack = null)
        {
            this.DataContext = new ViewModels.Estimates.EstimateHubViewModel(bom, customerId, seriesId, prototypeCallBack);

            InitializeComponent();

            // The toggle can only be checked after InitializeComponent, because the named element
            // does not exist before it.
            this.EstimateContent.IsChecked = true;
        }

        /// <summary>
        /// No view model is created here, so the control uses whatever data context it inherits or
        /// is given.
        /// </summary>
        public EstimateHub()
        {
            InitializeComponent();

            this.EstimateContent.IsChecked = true;
        }

        public EstimateHub(Domain.Estimates.EstimateHub estimateHub)
        {
            this.DataContext = new ViewModels.Estimates.EstimateHubViewModel(estimateHub);

            InitializeComponent();

            this.EstimateContent.IsChecked = true;
        }

        public EstimateHub(int estimateId, Domain.Estimates.EstimateEditMode estimateEditMode)
        {
            this.DataContext = new ViewModels.Estimates.EstimateHubViewModel(estimateId, estimateEditMode, false);

            InitializeComponent();

            this.EstimateContent.IsChecked = true;
        }

        private void EstimateContent_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Transitioner.SelectedIndex = 0;
        }

        private void HistoriesContent_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Transitioner.SelectedIndex = 1;
        }
    }
}
