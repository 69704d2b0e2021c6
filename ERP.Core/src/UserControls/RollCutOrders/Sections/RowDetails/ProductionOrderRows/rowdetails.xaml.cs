/*
 * Code-behind for a production-order row item control. It only loads its XAML and sets no data
 * context, so its bindings use whatever data context the parent passes down.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.UserControls.Styles.Components;

namespace ERP.Core.UserControls.RollCutOrders.Sections.RowDetails.ProductionOrderRows
{
    /// <summary>
    ///     Interaction logic for RollCutProductionOrderRowCollectionItem.xaml
    /// </summary>
    public partial class RollCutProductionOrderRowCollectionItem : UserControl
    {
        public RollCutProductionOrderRowCollectionItem()
        {
            InitializeComponent();
        }
    }
}
