/*
 * An inner editable list of area transport cost quantities; it only loads its XAML and sets no
 * data context, so it inherits its host's.
 */
using ERP.Core.ViewModels.AreaTransportCostQuantities;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AreaTransportCostQuantities
{
    /// <summary>
    /// Interaction logic for AreaTransportCostQuantitiesInnerEditableList.xaml
    /// </summary>
    public partial class AreaTransportCostQuantitiesInnerEditableList : UserControl, DynaUserControl
    {
        public AreaTransportCostQuantitiesInnerEditableList()
        {
            this.InitializeComponent();
        }
    }
}
