/*
 * Control for adding a material picking; its code-behind only loads the XAML and sets no
 * DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.MaterialPickings
{
    /// <summary>
    /// Interaction logic for MaterialPickingAdd.xaml
    /// </summary>
    public partial class MaterialPickingAdd : UserControl, DynaUserControl
    {
        public MaterialPickingAdd()
        {
            InitializeComponent();
        }
    }
}
