namespace ERP.Core.UserControls.AreaTransportCosts
{
    using System.Windows.Controls;

    using ERP.Core.ViewModels.AreaTransportCosts;

    /// <summary>
    /// Interaction logic for AreaTransportCostEdit.xaml
    /// </summary>
    public partial class AreaTransportCostEdit : UserControl, SolmelioUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AreaTransportCostEdit"/> class.
        /// </summary>
        public AreaTransportCostEdit()
        {
            // This parameterless constructor sets no DataContext, so bindings stay empty unless a
            // caller assigns one afterwards.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AreaTransportCostEdit"/> class.
        /// </summary>
        /// <param name="editableListViewModel">
        /// The editable list view model.
        /// </param>
        /// <param name="areaTransportCostId">
        /// The id.
        /// </param>
        public AreaTransportCostEdit(AreaTransportCostsEditableListViewModel editableListViewModel, int areaTransportCostId)
        {
            // The id is passed to the edit view model. DataContext is set before
            // InitializeComponent so bindings find it when the XAML loads.
            this.DataContext = new AreaTransportCostEditViewModel(editableListViewModel, areaTransportCostId);

            // Initialize component
            this.InitializeComponent();
        }
    }
}
