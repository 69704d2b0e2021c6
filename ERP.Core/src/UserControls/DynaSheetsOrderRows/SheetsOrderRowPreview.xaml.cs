/*
 * Preview of a sheets order row. It sets no DataContext, so it shows the data inherited from the
 * element that hosts it.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaSheetsOrderRows
{
    /// <summary>
    /// Interaction logic for SheetsOrderRowPreview.xaml
    /// </summary>
    public partial class SheetsOrderRowPreview : UserControl
    {

        public SheetsOrderRowPreview()
        {
            InitializeComponent();
        }
    }
}
