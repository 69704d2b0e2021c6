/*
 * Action bar for the distance transport cost list. It sets no DataContext, so its bindings use the
 * one inherited from the element that hosts it.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DistanceTransportCosts;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DistanceTransportCosts
{
    /// <summary>
    /// Interaction logic for DistanceTransportCostsEditableListActions.xaml
    /// </summary>
    public partial class DistanceTransportCostsEditableListActions : UserControl
    {
        public DistanceTransportCostsEditableListActions()
        {
            InitializeComponent();
        }
    }
}
