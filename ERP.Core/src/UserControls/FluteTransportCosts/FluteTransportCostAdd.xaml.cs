/*
 * Hosts the add form for a flute transport cost, bound to a view model built from the cost list
 * view model and the new cost model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteTransportCosts
{
    public partial class FluteTransportCostAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the parent supplies.
        /// </summary>
        public FluteTransportCostAdd()
        {
            InitializeComponent();
        }

        public FluteTransportCostAdd(FluteTransportCostsEditableListViewModel editableListViewModel, FluteTransportCostModel model)
        {
            // Set before InitializeComponent so bindings see the view model from the start.
            this.DataContext = new FluteTransportCostAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
