/*
 * Hosts the edit form for a flute transport cost; it passes the view model the cost's id rather
 * than a model object.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteTransportCosts
{
    public partial class FluteTransportCostEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the parent supplies.
        /// </summary>
        public FluteTransportCostEdit()
        {
            InitializeComponent();
        }

        public FluteTransportCostEdit(FluteTransportCostsEditableListViewModel editableListViewModel, int fluteTransportCostId)
        {
            // Set before InitializeComponent, with only the id, so bindings see the view model
            // from the start.
            this.DataContext = new FluteTransportCostEditViewModel(editableListViewModel, fluteTransportCostId);
            this.InitializeComponent();
        }
    }
}
