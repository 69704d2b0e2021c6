using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.ProductionManager
{
    /// <summary>
    /// One production order row of the production manager: whether the user picked it, whether it
    /// is to be closed, and the state of its sales row (null when the order has none).
    /// </summary>
    public class ProductionOrderRowManagement : BaseViewModel
    {
        private bool _isChecked;
        private bool _shouldClose;

        public ProductionOrderRowManagement(ProductionOrderRow productionOrderRow, bool? isSalesClose) : base(false)
        {
            ProductionOrderRow = productionOrderRow;
            IsSalesClose = isSalesClose;
        }

        public ProductionOrderRow ProductionOrderRow { get; }

        public bool? IsSalesClose { get; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public bool ShouldClose
        {
            get { return _shouldClose; }
            set
            {
                _shouldClose = value;
                NotifyPropertyChanged(nameof(ShouldClose));
            }
        }
    }
}
