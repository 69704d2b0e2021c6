using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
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
