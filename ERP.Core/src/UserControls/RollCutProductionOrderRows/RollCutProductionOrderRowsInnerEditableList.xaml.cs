/*
 * Code-behind for an editable inner list of roll-cut production order rows, whose constructor only
 * loads the markup and sets no data context.
 */
using System.Windows.Controls;
using ERP.Database;

namespace ERP.Core.UserControls.RollCutProductionOrderRows
{
    /// <summary>
    /// Interaction logic for RollCutProductionOrderRowsInnerEditableList.xaml.
    /// </summary>
    public partial class RollCutProductionOrderRowsInnerEditableList : UserControl
    {
        public RollCutProductionOrderRowsInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
