using System.Windows.Controls;

namespace ERP.Core.UserControls.BomComponents
{
    /// <summary>
    /// The content of a BOM block: what its item data hands on as content.
    /// </summary>
    public partial class BomBomBlockData : UserControl
    {
        public BomBomBlockData()
        {
            InitializeComponent();
        }
    }
}
