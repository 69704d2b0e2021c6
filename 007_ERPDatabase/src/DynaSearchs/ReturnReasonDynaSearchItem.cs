using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// Row of a search view, with the columns its callers use.
    /// </summary>
    public class ReturnReasonDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
