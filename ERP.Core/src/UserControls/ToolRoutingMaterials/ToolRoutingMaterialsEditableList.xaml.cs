/*
 * Only loads its XAML. Unlike the stereo controls, its constructor sets no data context, so any
 * data context comes from the XAML, a parent or the caller.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ToolRoutingMaterials
{
    /// <summary>
    /// Interaction logic for ToolRoutingMaterialsEditableList.xaml
    /// </summary>
    public partial class ToolRoutingMaterialsEditableList : UserControl, DynaUserControl
    {
        public ToolRoutingMaterialsEditableList()
        {
            InitializeComponent();
        }
    }
}
