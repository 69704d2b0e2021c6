/*
 * Holds one paper type's row for the height stock grid: its code, the quantity in kilograms, and a
 * map from each height to an optional value, wrapped in an observable dictionary.
 */
using ERP.Database.Views;
using ERP.Domain.Components;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.PaperTypeHeightStock
{
    public class PaperTypeHeightStockMainItem : BaseViewItem
    {
        public string PaperTypeCode { get; set; }
        public decimal SheetsNeeded_KG { get; set; }
        public ObservableDictionary<decimal, decimal?> Heights { get; set; }

        public PaperTypeHeightStockMainItem(string paperTypeCode, decimal sheetsNeeded_KG, Dictionary<decimal, decimal?> heights)
        {
            PaperTypeCode = paperTypeCode;
            SheetsNeeded_KG = sheetsNeeded_KG;
            Heights = new ObservableDictionary<decimal, decimal?>(heights);
        }
    }
}
