/*
 * Holds one garbage collection search row for DYNASEARCH_GarbageCollections: a document with
 * number and dates, a deposit and transport type that always hold a value, and an optional
 * carrier, customer, supplier, plant, destination and vehicle type. Each is given as an id plus
 * code, name, city or description text.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class GarbageCollectionDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public Nullable<int> CarrierId { get; set; }
        public Nullable<int> CustomerId { get; set; }
        public Nullable<int> SupplierId { get; set; }
        /// <summary>
        /// DepositId, TransportTypeId and Status are non-nullable, so Entity Framework needs a
        /// value for each in every row; the other ids may be null.
        /// </summary>
        public int DepositId { get; set; }
        public Nullable<int> PlantId { get; set; }
        public Nullable<int> DestinationId { get; set; }
        public Nullable<int> VehicleTypeId { get; set; }
        public int TransportTypeId { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an instance created in code without setting them holds
        /// the default DateTime.
        /// </summary>
        public System.DateTime EffectiveDate { get; set; }
        public string DocumentNumber { get; set; }
        public System.DateTime DocumentDate { get; set; }
        public string CarrierDescription { get; set; }
        public string DepositCode { get; set; }
        public string DepositDescription { get; set; }
        public string PlantCode { get; set; }
        public string PlantName1 { get; set; }
        public string PlantCity { get; set; }
        public string DestinationCode { get; set; }
        public string DestinationName1 { get; set; }
        public string DestinationCity { get; set; }
        public string VehicleTypeCode { get; set; }
        public string VehicleTypeDescription { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName1 { get; set; }
        public string SupplierCode { get; set; }
        public string SupplierName1 { get; set; }
        public string TransportTypeCode { get; set; }
        public string TransportTypeDescription { get; set; }
    }
}
