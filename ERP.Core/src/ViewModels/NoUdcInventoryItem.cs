/*
 * Tracks one stock row during an inventory count, holding the stored result and an editable
 * counted quantity. The counted quantity starts equal to the stored stock, so the difference
 * begins at zero. Editing CurrentStock raises change notifications for the difference and its sign
 * as well.
 */
using ERP.Database.Views;
using Microsoft.Win32;
using ERP.Database;
using ERP.Core.ViewModels.UtilityDynaReport.NoUdcInventory;

namespace ERP.Core.ViewModels
{
    public class NoUdcInventoryItem: BaseViewItem
    {
        public GetStockPerDepositResult Result { get; set; }
        public decimal CurrentStock
        {
            get => _currentStock;
            set
            {
                _currentStock = value;
                NotifyPropertyChanged("CurrentStock");
                // StockDifference and CurrentStockSign are computed and have no setters, so they
                // are refreshed from here.
                NotifyPropertyChanged("StockDifference");
                NotifyPropertyChanged("CurrentStockSign");
            }
        }

        public decimal StockDifference => CurrentStock - Result.Stock;
        
        /// <summary>
        /// Null when the counts match, true when the count is above stored stock, false when below;
        /// e.g. CurrentStock 12 against Stock 10 gives a difference of 2 and so true.
        /// </summary>
        public bool? CurrentStockSign => StockDifference == 0? null: (StockDifference > 0? true:false); 

        public ExcelToNoUdcInventoryViewModel.NoUdcInventoryImportResults? ImportResult
        {
            get
            {
                return _importResult;
            }
            set
            {
                _importResult = value;
                NotifyPropertyChanged("ImportResult");
            }
        }

        private decimal _currentStock;

        private ExcelToNoUdcInventoryViewModel.NoUdcInventoryImportResults? _importResult;

        public NoUdcInventoryItem(GetStockPerDepositResult param)
        {
            Result = param;
            CurrentStock = param.Stock; 
        }
    }
}
