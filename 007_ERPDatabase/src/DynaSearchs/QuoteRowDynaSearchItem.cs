using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// Row of a search view, with the columns its callers use.
    /// </summary>
    public class QuoteRowDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
    }
}
