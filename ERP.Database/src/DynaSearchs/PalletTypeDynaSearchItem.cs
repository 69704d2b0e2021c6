/*
 * Holds one pallet type search row for DYNASEARCH_PalletTypes. The optional pallet type quality
 * arrives as an id plus a ready FullName string, and IsFromSupplier is a required flag.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class PalletTypeDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string Code { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }
        public Boolean IsFromSupplier { get; set; }
        public Nullable<int> PalletTypeQualityId { get; set; }
        public string PalletTypeQualityFullName { get; set; }
    }
}
