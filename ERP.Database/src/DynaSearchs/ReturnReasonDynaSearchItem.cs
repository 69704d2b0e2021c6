using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// A return reason found by the search: code and description.
    /// </summary>
    public class ReturnReasonDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
