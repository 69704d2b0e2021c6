using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The outbound documents just sent, as the screen that lists them receives them.
    /// </summary>
    public class DynaOutboundProductTransactionsFiredViewModel : BaseViewModel
    {
        public DynaOutboundProductTransactionsFiredViewModel(ObservableCollection<DynaOutboundProductTransactionModel> productTransactionModels)
        {
            ProductTransactionModels = productTransactionModels;
        }

        public ObservableCollection<DynaOutboundProductTransactionModel> ProductTransactionModels { get; }
    }
}
