using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A prototype in the history of its main prototype, with its BOM and level.
    /// </summary>
    public class PrototypeHistoryItem : BaseViewItem
    {
        public override int Id { get; set; }
        public int? BomId { get; set; }
        public int Level { get; set; }
        public int LevelIndex { get; set; }
        public int? MainFatherPrototypeId { get; set; }
    }
}
