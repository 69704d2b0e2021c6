using System.Windows.Controls;

namespace ERP.Core.UserControls.DivisionsReport
{
    /// <summary>
    /// The division documents of the divisions report, each with its selection for clearing.
    /// </summary>
    public partial class DivisionsReportList : UserControl
    {
        public DivisionsReportList()
        {
            InitializeComponent();
        }
    }
}
