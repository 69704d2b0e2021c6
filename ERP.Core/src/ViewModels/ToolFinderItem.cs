/*
 * Presents one tool as a row of the finder's results. The text of lookups is filled in by the
 * finder after construction, through the settable properties. Sizes, dates and the extractor flag
 * are read from the wrapped Tool every time they are read. All size text goes through Dims, which
 * turns a missing size into 0 and a set with no sizes at all into an empty cell.
 */
using ERP.Database;
using ERP.Database.Views;
using System;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// One tool found by the tool finder, with its sizes as "width x length" and the names of its
    /// product, family, pallet type, location and detail choices.
    /// </summary>
    public class ToolFinderItem : BaseViewItem
    {
        public ToolFinderItem(Tool tool)
        {
            Tool = tool;
            // The row's Id is the tool's Id.
            Id = tool.Id;
        }

        public Tool Tool { get; }

        public string ToolProductFullName { get; set; }
        public string PalletTypeFullName { get; set; }
        public string ComboDepositLocationString { get; set; }
        public string ToolFamilyFullName { get; set; }
        public string HiveProductFullName { get; set; }
        public string ObjectType { get; set; }
        public string BottleQuantity { get; set; }
        public string TopClosure { get; set; }
        public string BottomClosure { get; set; }
        public string BoxBody { get; set; }
        public string ClampPosition { get; set; }
        public string Guillotine { get; set; }
        public string BottlesSchema { get; set; }
        public string ObjectDisposition { get; set; }
        public string ToolOrientation { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// If SheetGrossSize1 is 1200 and SheetGrossSize2 is null, this gives "1200 x 0"; if both
        /// are null, it gives an empty string.
        /// </summary>
        public string SheetGrossDims => Dims(Tool.SheetGrossSize1, Tool.SheetGrossSize2);
        public string SheetNetDims => Dims(Tool.SheetNetSize1, Tool.SheetNetSize2);
        public string PieceDims => Dims(Tool.PieceSize1, Tool.PieceSize2);
        public string TrimDims => Dims(Tool.Trim1, Tool.Trim2);
        public string BoxDims => Dims(Tool.BoxWidth, Tool.BoxLength, Tool.BoxHeight);
        public string BoxInternalDims => Dims(Tool.BoxInternalWidth, Tool.BoxInternalLength, Tool.BoxInternalHeight);
        public string PalletOverallDims => Dims(Tool.PalletOverallWidth, Tool.PalletOverallLength, Tool.PalletOverallHeight);
        /// <summary>
        /// Without a ToolDetail all three values are null, so ObjectDims is an empty string.
        /// </summary>
        public string ObjectDims => Dims(Tool.ToolDetail?.ObjectWidth, Tool.ToolDetail?.ObjectLength, Tool.ToolDetail?.ObjectHeight);

        public DateTime? ArrivalDate => Tool.ArrivalDate;
        public DateTime? CustomerOkDate => Tool.CustomerOkDate;
        public DateTime? InternalOkDate => Tool.InternalOkDate;
        public DateTime? OutOfOrderDate => Tool.OutOfOrderDate;
        public DateTime? PreviousErpLastUse => Tool.PreviousErpLastUse;
        /// <summary>
        /// HasExtractor is null when the tool has no detail.
        /// </summary>
        public bool? HasExtractor => Tool.ToolDetail?.HasExtractors;

        /// <summary>
        /// The sizes given joined by " x "; empty when none is given, a missing one counts 0.
        /// </summary>
        private static string Dims(params object[] sizes)
        {
            // An empty cell is returned only when every size is null; a single value that is set
            // makes all of them print.
            if (Array.TrueForAll(sizes, x => x == null))
                return string.Empty;

            // Each null becomes 0 and each value prints through its ToString, so sizes 30, null
            // and 20 give "30 x 0 x 20".
            return string.Join(" x ", Array.ConvertAll(sizes, x => x ?? 0));
        }
    }
}
