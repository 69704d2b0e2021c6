using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One job of a multi-BOM: the components produced together, and the product of the component
    /// that carries a BOM.
    /// </summary>
    public class MultiBomJob : BaseViewModel
    {
        public ObservableCollection<MultiBomComponentCollectionItemViewModel> MultiBomComponentCollectionItemViewModels { get; } = new ObservableCollection<MultiBomComponentCollectionItemViewModel>();

        public int BomComponentProductId { get; set; }
    }
}
