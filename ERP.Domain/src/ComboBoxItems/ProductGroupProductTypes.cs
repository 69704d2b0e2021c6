/*
 * Maps each product type name to its configured id and sorts those ids into families used to
 * classify a product type id. Every property calls ComboBoxItemIds.Get again on each read. Because
 * of that, each family test reads all its member ids afresh and builds a new array before
 * comparing. All the tests go through IsOneOf, which counts a missing or zero id as belonging to
 * no family.
 */
using System.Linq;

namespace ERP.Domain.ComboBoxItems
{
    /// <summary>
    /// The product types a product group can have: ids of ComboBoxItems rows, each configured in
    /// the setting "Advanced.ComboBoxItemsIds.ProductGroupProductTypes:" and the member's name.
    /// </summary>
    public static class ProductGroupProductTypes
    {
        /// <summary>
        /// The key pairs the class name with the member name given by nameof, so a renamed member
        /// looks up a different setting.
        /// </summary>
        private static int Id(string name) => ComboBoxItemIds.Get(nameof(ProductGroupProductTypes), name);

        public static int FinishedGood => Id(nameof(FinishedGood));
        public static int CorrugatedSheet => Id(nameof(CorrugatedSheet));
        public static int PaperRoll => Id(nameof(PaperRoll));
        public static int FoldingCarton => Id(nameof(FoldingCarton));
        public static int Cliche => Id(nameof(Cliche));
        public static int Cutter => Id(nameof(Cutter));
        public static int SemifinishedSheets => Id(nameof(SemifinishedSheets));
        public static int Items => Id(nameof(Items));
        public static int Color => Id(nameof(Color));
        public static int SemifinishedPieces => Id(nameof(SemifinishedPieces));
        public static int SemifinishedPrintedSheets => Id(nameof(SemifinishedPrintedSheets));
        public static int PairedSemifinished => Id(nameof(PairedSemifinished));
        public static int Paint => Id(nameof(Paint));
        public static int Pallet => Id(nameof(Pallet));
        public static int ProtectionSheet => Id(nameof(ProtectionSheet));
        public static int ProcessedFoldingCarton => Id(nameof(ProcessedFoldingCarton));
        public static int PrintedFoldingCarton => Id(nameof(PrintedFoldingCarton));
        public static int MaterialBox => Id(nameof(MaterialBox));
        public static int AngularProtection => Id(nameof(AngularProtection));
        public static int PrintedSheet => Id(nameof(PrintedSheet));
        public static int CorrugatorMaterial => Id(nameof(CorrugatorMaterial));
        public static int ConversionMaterial => Id(nameof(ConversionMaterial));
        public static int PlantMaterial => Id(nameof(PlantMaterial));
        public static int ToolTraceProduct => Id(nameof(ToolTraceProduct));
        public static int Time => Id(nameof(Time));
        public static int Ribbon => Id(nameof(Ribbon));
        public static int PrintedPaperRoll => Id(nameof(PrintedPaperRoll));
        public static int Garbage => Id(nameof(Garbage));
        public static int CutPaperRoll => Id(nameof(CutPaperRoll));
        public static int SpecialColor => Id(nameof(SpecialColor));
        public static int Roll => Id(nameof(Roll));
        public static int Handle => Id(nameof(Handle));
        public static int Expense => Id(nameof(Expense));
        public static int Descriptive => Id(nameof(Descriptive));

        /// <summary>
        /// Finished goods of any line: boxes, folding cartons (plain, printed, processed).
        /// </summary>
        public static bool IsFinishedGood(int? productTypeId) =>
            IsOneOf(productTypeId, FinishedGood, FoldingCarton, PrintedFoldingCarton, ProcessedFoldingCarton);

        /// <summary>
        /// Covers only the boxes line's FinishedGood; IsFinishedGood is this set joined with the
        /// three types IsFoldingCarton accepts.
        /// </summary>
        public static bool IsBoxesFinishedGood(int? productTypeId) => IsOneOf(productTypeId, FinishedGood);

        public static bool IsFoldingCarton(int? productTypeId) =>
            IsOneOf(productTypeId, FoldingCarton, PrintedFoldingCarton, ProcessedFoldingCarton);

        /// <summary>
        /// Gives the same answer as IsFoldingCarton for every id, because it only forwards to it.
        /// </summary>
        public static bool IsFoldingCartonFinishedGood(int? productTypeId) => IsFoldingCarton(productTypeId);

        /// <summary>
        /// Besides the four Semifinished types, PrintedSheet also counts as semifinished.
        /// </summary>
        public static bool IsSemifinishedMaterial(int? productTypeId) =>
            IsOneOf(productTypeId, SemifinishedSheets, SemifinishedPieces, SemifinishedPrintedSheets, PairedSemifinished, PrintedSheet);

        /// <summary>
        /// Cliche, Cutter, Items, ToolTraceProduct, Time, Garbage, Expense and Descriptive are in
        /// no family here, so every test returns false for them.
        /// </summary>
        public static bool IsRawMaterial(int? productTypeId) =>
            IsOneOf(productTypeId, PaperRoll, CorrugatedSheet, CutPaperRoll, PrintedPaperRoll, Roll, Color, SpecialColor, Paint,
                CorrugatorMaterial, ConversionMaterial, PlantMaterial, MaterialBox, Ribbon, Handle, ProtectionSheet, AngularProtection, Pallet);

        /// <summary>
        /// Null or 0 gives false before any comparison, so IsFinishedGood(null) and
        /// IsFinishedGood(0) are both false even if some configured id were 0. Otherwise the result
        /// is true when the value equals any of ids; for example, with FoldingCarton configured as
        /// 12, IsFoldingCarton(12) is true.
        /// </summary>
        private static bool IsOneOf(int? productTypeId, params int[] ids) =>
            productTypeId.HasValue && productTypeId.Value != 0 && ids.Contains(productTypeId.Value);
    }
}
