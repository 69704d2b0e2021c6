using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;

namespace ERP.Core.ViewModels.ProductionOrderRows
{
    /// <summary>
    /// The production date of one production order row, edited on its machine: from an order
    /// editor's row (the date goes through the row, so the editor hears it), or from an order,
    /// its machine and row (the machine chosen is handed back through setMachine).
    /// </summary>
    public class ProductionDateEditorViewModel : BaseViewModel
    {
        private readonly Action<int> _setMachine;
        private int _machineId;

        public ProductionOrderRowCollectionItemViewModel ProductionOrderRowCollectionItemViewModel { get; }

        public Order Order { get; }

        public int CustomerId { get; }

        public ProductionOrderRow ProductionOrderRow { get; }

        public SalesOrderRow SalesOrderRow { get; }

        public int MachineId
        {
            get => _machineId;
            set
            {
                _machineId = value;
                _setMachine?.Invoke(value);
                NotifyPropertyChanged();
            }
        }

        public DateTime ProductionDate
        {
            get => ProductionOrderRow.ProductionDate;
            set
            {
                if (ProductionOrderRowCollectionItemViewModel != null)
                    ProductionOrderRowCollectionItemViewModel.ProductionDate = value;
                else
                    ProductionOrderRow.ProductionDate = value;
                NotifyPropertyChanged();
            }
        }

        public ProductionDateEditorViewModel(ProductionOrderRowCollectionItemViewModel productionOrderRowCollectionItemViewModel, SalesOrderRow salesOrderRow)
        {
            ProductionOrderRowCollectionItemViewModel = productionOrderRowCollectionItemViewModel;
            Order = productionOrderRowCollectionItemViewModel.Order;
            CustomerId = Order?.CustomerId ?? 0;
            ProductionOrderRow = productionOrderRowCollectionItemViewModel.Model.Entity;
            SalesOrderRow = salesOrderRow;
        }

        public ProductionDateEditorViewModel(int customerId, int machineId, Order order, ProductionOrderRow productionOrderRow, Action<int> setMachine)
        {
            CustomerId = customerId;
            Order = order;
            ProductionOrderRow = productionOrderRow;
            _machineId = machineId;
            _setMachine = setMachine;
        }
    }
}
