using System;

namespace ERP.Database.DynaSearchs
{
    public class QualitySupplierDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
    }
}
