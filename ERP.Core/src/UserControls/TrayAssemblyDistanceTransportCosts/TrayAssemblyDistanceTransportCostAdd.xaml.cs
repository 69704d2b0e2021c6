namespace ERP.Core.UserControls.TrayAssemblyDistanceTransportCosts
{
    using System.Windows.Controls;

    using ERP.Core.Models;
    using ERP.Core.ViewModels.TrayAssemblyDistanceTransportCosts;

    /// <summary>
    /// Interaction logic for TrayAssemblyDistanceTransportCostAdd.xaml
    /// </summary>
    public partial class TrayAssemblyDistanceTransportCostAdd : UserControl, SolmelioUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrayAssemblyDistanceTransportCostAdd"/> class.
        /// </summary>
        public TrayAssemblyDistanceTransportCostAdd()
        {
            // This parameterless constructor sets no DataContext, so bindings stay empty unless a
            // caller assigns one afterwards.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrayAssemblyDistanceTransportCostAdd"/> class.
        /// </summary>
        /// <param name="editableListViewModel">
        /// The editable list view model.
        /// </param>
        /// <param name="model">
        /// The model.
        /// </param>
        public TrayAssemblyDistanceTransportCostAdd(TrayAssemblyDistanceTransportCostsEditableListViewModel editableListViewModel, TrayAssemblyDistanceTransportCostModel model)
        {
            // The editable list view model goes to the add view model with the model. DataContext
            // precedes InitializeComponent so bindings resolve on load.
            this.DataContext = new TrayAssemblyDistanceTransportCostAddViewModel(editableListViewModel, model);

            // Initialize component
            this.InitializeComponent();
        }
    }
}
