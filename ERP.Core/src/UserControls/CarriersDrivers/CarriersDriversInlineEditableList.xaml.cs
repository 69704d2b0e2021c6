/*
 * Code-behind for a WPF user control that implements DynaUserControl; the constructor only loads
 * the XAML markup and sets no DataContext here.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.CarriersDrivers
{
    /// <summary>
    /// Interação lógica para CarriersDriversInlineEditableList.xaml
    /// </summary>
    public partial class CarriersDriversInlineEditableList : UserControl, DynaUserControl
    {
        public CarriersDriversInlineEditableList()
        {
            InitializeComponent();
        }
    }
}
