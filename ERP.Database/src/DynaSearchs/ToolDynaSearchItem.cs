using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// A tool found by the search: code and description.
    /// </summary>
    public class ToolDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string Description1 { get; set; }
        public string ToolCode { get; set; }
    }
}
