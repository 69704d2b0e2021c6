/*
 * Holds one set of pallet counters, split by raw and finished material and by yesterday and today,
 * together with a deposit code and id. It has no logic and does not derive from BaseViewItem.
 */
using ERP.Database.Views;

namespace ERP.Database
{
    public class GetPalletsBoardWidgetResult
    {
        public int RawMaterialPalletCount { get; set; }

        public int FiniteMaterialPalletCount { get; set; }

        public int InboundRawPalletCountYesterday { get; set; }

        public int InboundRawPalletCountToday { get; set; }
        
        public int ConsumedRawPalletCountYesterday { get; set; }

        public int ConsumedRawPalletCountToday { get; set; }
        
        public int ProducedPalletCountToday { get; set; }
        
        public int ProducedPalletCountYesterday { get; set; }
        
        public int ShippedPalletCountYesterday { get; set; }
        
        public int ShippedPalletCountToday { get; set; }
        
        public string DepositCode { get; set; }

        /// <summary>
        /// This id is nullable, unlike every count above, so a row may carry no deposit id; the
        /// counts read 0 when unset.
        /// </summary>
        public int? DepositId { get; set; }
    }
}
