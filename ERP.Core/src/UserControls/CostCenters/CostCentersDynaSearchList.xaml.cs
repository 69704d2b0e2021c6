/*
 * Cost center search list view, whose code-behind only loads the markup.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.CostCenters
{
    public partial class CostCentersDynaSearchList : UserControl
    {
        public CostCentersDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
