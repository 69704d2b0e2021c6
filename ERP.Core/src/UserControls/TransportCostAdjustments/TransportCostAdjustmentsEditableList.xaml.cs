/*
 * Editable list of transport cost adjustments. Its code-behind only loads the XAML and sets no
 * DataContext, so one is inherited or assigned from outside.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportCostAdjustments
{
    public partial class TransportCostAdjustmentsEditableList : UserControl, DynaUserControl
    {
        public TransportCostAdjustmentsEditableList()
        {
            InitializeComponent();
        }
    }
}
