/*
 * Holds one container search row for DYNASEARCH_Containers: serial number, dimensions, the
 * IsClosed and IsEmpty flags, inbound and outbound seal identifiers, and optional supplier data,
 * all as plain auto-properties without change notification.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class ContainerDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string SerialNumber { get; set; }
        public string Dimensions { get; set; }
        public string InternalDimensions { get; set; }
        public Boolean IsClosed { get; set; }
        public Boolean IsEmpty { get; set; }
        public string InboundSealIdentifier { get; set; }
        public string OutboundSealIdentifier { get; set; }
        public Nullable<int> SupplierId { get; set; }
        public string SupplierCode { get; set; }
        public string SupplierName1 { get; set; }
    }
}
