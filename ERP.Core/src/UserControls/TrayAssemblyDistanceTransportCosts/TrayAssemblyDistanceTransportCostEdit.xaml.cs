namespace ERP.Core.UserControls.TrayAssemblyDistanceTransportCosts
{
    using System.Windows.Controls;

    using ERP.Core.ViewModels.TrayAssemblyDistanceTransportCosts;

    /// <summary>
    /// Interaction logic for TrayAssemblyDistanceTransportCostEdit.xaml
    /// </summary>
    public partial class TrayAssemblyDistanceTransportCostEdit : UserControl, SolmelioUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrayAssemblyDistanceTransportCostEdit"/> class.
        /// </summary>
        public TrayAssemblyDistanceTransportCostEdit()
        {
            // This parameterless constructor sets no DataContext, so bindings stay empty unless a
            // caller assigns one afterwards.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrayAssemblyDistanceTransportCostEdit"/> class.
        /// </summary>
        /// <param name="editableListViewModel">
        /// The editable list view model.
        /// </param>
        /// <param name="areaTransportCostId">
        /// The id.
        /// </param>
        public TrayAssemblyDistanceTransportCostEdit(TrayAssemblyDistanceTransportCostsEditableListViewModel editableListViewModel, int areaTransportCostId)
        {
            // The id parameter is named areaTransportCostId, but it is passed as the record id to
            // the tray assembly distance edit view model, before InitializeComponent.
            this.DataContext = new TrayAssemblyDistanceTransportCostEditViewModel(editableListViewModel, areaTransportCostId);

            // Initialize component
            this.InitializeComponent();
        }
    }
}
