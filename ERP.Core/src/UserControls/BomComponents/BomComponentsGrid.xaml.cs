/*
 * Hosts the grid laid out in its XAML; both constructors only load that markup, and the BomModel
 * overload sets no data context or state.
 */
namespace ERP.Core.UserControls.BomComponents
{
    using System.Windows;
    using System.Windows.Controls;

    using ERP.Core.Models;

    /// <summary>
    /// Interaction logic for BomComponentsGrid.xaml
    /// </summary>
    public partial class BomComponentsGrid : UserControl, DynaUserControl
    {
        public BomComponentsGrid()
        {
            this.InitializeComponent();
        }

        public BomComponentsGrid(BomModel bomModel)
        {
            this.InitializeComponent();
        }
    }
}
