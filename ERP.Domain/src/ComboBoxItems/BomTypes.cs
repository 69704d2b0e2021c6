/*
 * Names the bill-of-materials kinds and reads each one's id from ComboBoxItemIds on every access.
 * The key is the class name plus the member's own name taken through nameof, so renaming a member
 * changes the key it looks up.
 */
namespace ERP.Domain.ComboBoxItems
{
    /// <summary>
    /// The kinds of bill of materials: items of the combo box "BomTypes".
    /// </summary>
    public static class BomTypes
    {
        public static int Cases => Id(nameof(Cases));
        public static int Sheet => Id(nameof(Sheet));
        public static int Packaging => Id(nameof(Packaging));
        public static int PrototypalBom => Id(nameof(PrototypalBom));
        public static int StandardBom => Id(nameof(StandardBom));
        public static int MultiBom => Id(nameof(MultiBom));
        public static int MultiBomGroup => Id(nameof(MultiBomGroup));
        public static int Label => Id(nameof(Label));
        public static int Items => Id(nameof(Items));

        private static int Id(string name) => ComboBoxItemIds.Get(nameof(BomTypes), name);
    }
}
