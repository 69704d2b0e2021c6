using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionInks
{
    /// <summary>
    /// Interaction logic for StereoDefinitionFlexoInksPaints.xaml: the inks and paints of a flexo
    /// plate, beside StereoDefinitionOffsetInksPaints.
    /// </summary>
    public partial class StereoDefinitionFlexoInksPaints : UserControl
    {
        public StereoDefinitionFlexoInksPaints()
        {
            InitializeComponent();
        }
    }
}
