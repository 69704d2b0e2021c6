/*
 * Code-behind for the transport cost extensions list; it sets no DataContext, so its bindings
 * depend on the one it inherits from its parent element.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportCostExtensions
{
    /// <summary>
    /// Lógica de interacción para TransportCostExtensionsEditableList.xaml
    /// </summary>
    public partial class TransportCostExtensionsEditableList : UserControl, DynaUserControl
    {
        public TransportCostExtensionsEditableList()
        {
            InitializeComponent();
        }
    }
}
