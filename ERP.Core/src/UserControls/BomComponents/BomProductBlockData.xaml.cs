using System.Windows.Controls;

namespace ERP.Core.UserControls.BomComponents
{
    /// <summary>
    /// The content of a product block: what its item data hands on as content.
    /// </summary>
    public partial class BomProductBlockData : UserControl
    {
        public BomProductBlockData()
        {
            InitializeComponent();
        }
    }
}
