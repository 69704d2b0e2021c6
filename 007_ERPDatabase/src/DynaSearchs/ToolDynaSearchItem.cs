using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// Row of a search view, with the columns its callers use.
    /// </summary>
    public class ToolDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string Description1 { get; set; }
        public string ToolCode { get; set; }
    }
}
