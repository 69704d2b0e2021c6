/*
 * Code-behind for the estimate builder control; it forwards its BOM model and the optional
 * customer id, quantity, quote quantities and prototype callback unchanged to an
 * EstimatesBuilderViewModel set as data context.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates
{
    /// <summary>
    /// Interação lógica para EstimatesBuilder.xam
    /// </summary>
    public partial class EstimatesBuilder : UserControl
    {
        public EstimatesBuilder(BomModel bomModel, System.Nullable<int> customerId = null, decimal quantity = 0, List<decimal> quoteQuantities = null, System.Func<System.Threading.Tasks.Task> prototypeCallBack = null)
        {
            DataContext = new EstimatesBuilderViewModel(bomModel, customerId, quantity, quoteQuantities, prototypeCallBack);

            InitializeComponent();
        }
    }
}
