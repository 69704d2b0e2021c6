using System.Windows.Controls;

namespace ERP.Core.UserControls.BomComponents
{
    /// <summary>
    /// The content of a machine block: what its item data hands on as content.
    /// </summary>
    public partial class BomMachineBlockData : UserControl
    {
        public BomMachineBlockData()
        {
            InitializeComponent();
        }
    }
}
