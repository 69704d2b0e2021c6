/*
 * WPF control whose code only loads its XAML and assigns no DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.BulkBomConaiWeightUpdate
{
    public partial class BulkBomConaiWeightUpdateList : UserControl
    {
        public BulkBomConaiWeightUpdateList()
        {
            InitializeComponent();
        }
    }
}
