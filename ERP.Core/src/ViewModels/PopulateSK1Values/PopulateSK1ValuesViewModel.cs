/*
 * Holds six nullable inputs: the product, machine and transaction type ids, UdcNumber, Quantity
 * and Price. Every setter stores the value and raises a change notification under its own property
 * name. Null stands for a value not entered, and nothing is checked or computed here.
 */
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.PopulateSK1Values
{
    /// <summary>
    /// The values of the SK1 screen: product, machine, transaction type, storage unit number,
    /// quantity and price.
    /// </summary>
    public class PopulateSK1ValuesViewModel : BaseViewModel
    {
        private decimal? _quantity;
        private int? _transactionTypeId;
        private decimal? _price;
        private int? _udcNumber;
        private int? _machineId;
        private int? _productId;

        /// <summary>
        /// Quantity and Price are decimals; the other four are whole numbers.
        /// </summary>
        public decimal? Quantity { get => _quantity; set { _quantity = value; NotifyPropertyChanged(nameof(Quantity)); } }

        public int? TransactionTypeId { get => _transactionTypeId; set { _transactionTypeId = value; NotifyPropertyChanged(nameof(TransactionTypeId)); } }

        public decimal? Price { get => _price; set { _price = value; NotifyPropertyChanged(nameof(Price)); } }

        public int? UdcNumber { get => _udcNumber; set { _udcNumber = value; NotifyPropertyChanged(nameof(UdcNumber)); } }

        public int? MachineId { get => _machineId; set { _machineId = value; NotifyPropertyChanged(nameof(MachineId)); } }

        public int? ProductId { get => _productId; set { _productId = value; NotifyPropertyChanged(nameof(ProductId)); } }
    }
}
