using System.Windows.Controls;

namespace ERP.Core.UserControls.BomComponents
{
    /// <summary>
    /// The content of a cycle block: what its item data hands on as content.
    /// </summary>
    public partial class BomCycleBlockData : UserControl
    {
        public BomCycleBlockData()
        {
            InitializeComponent();
        }
    }
}
