/*
 * Loads the XAML for the inner editable list of bags machine heights; its DataContext is not set
 * here.
 */
namespace ERP.Core.UserControls.BagsMachineHeights
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;

    /// <summary>
    /// Interaction logic for BagsMachineHeightsInnerEditableList.xaml
    /// </summary>
    public partial class BagsMachineHeightsInnerEditableList : DynaUserControl
    {
        public BagsMachineHeightsInnerEditableList()
        {
            this.InitializeComponent();
        }
    }
}
