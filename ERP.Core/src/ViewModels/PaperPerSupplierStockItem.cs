/*
 * Holds one report row for a paper type and holder, with stock and unit counts kept per height
 * key, plus totals across all heights.
 */
using ERP.Database.Views;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PaperPerSupplierStockItem : BaseViewItem
    {
        public PaperPerSupplierStockItem(string paperTypeFullName, string holderFullName)
        {
            PaperTypeFullName = paperTypeFullName;
            HolderFullName = holderFullName;
            StockPerHeight = new Dictionary<string, decimal>();
            UdcPerHeight = new Dictionary<string, int>(); 
        }

        public string PaperTypeFullName { get; set; }
        public string HolderFullName { get; set; }
        public Dictionary<string, decimal> StockPerHeight { get; set; }
        public Dictionary<string, int> UdcPerHeight { get; set; }
        /// <summary>
        /// Sums over whatever height entries are present; an empty dictionary gives 0.
        /// </summary>
        public decimal TotalStockPerHeight =>  StockPerHeight.Sum(x => x.Value); 
        public int TotalUdcPerHeight => UdcPerHeight.Sum(x => x.Value);   
    }
}
