using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Row of a database view, with the columns its callers use.
    /// </summary>
    public class LockItem : BaseViewItem
    {
        public override int Id { get; set; }
        public string TableName { get; set; }
        public int? UserId { get; set; }
        public int RecordId { get; set; }
        public string EntityReference { get; set; }
        public string MachineName { get; set; }
        public string EmFullName { get; set; }
        public int Pid { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
