using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A record lock in the list: table, record, user, machine and process.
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
