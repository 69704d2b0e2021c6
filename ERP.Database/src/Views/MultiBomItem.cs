/*
 * Holds one multi-part BOM row as flat auto-properties with no logic: its identity and status,
 * customer and product descriptions, assembly type, pallet data and machine.
 */
using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// A multi-part BOM in the list: code, customer, product, status and business unit.
    /// </summary>
    public class MultiBomItem : BaseViewItem
    {
        public override int Id { get; set; }
        /// <summary>
        /// The status is held twice, as the BomStatusId number and as the BomStatus text, and
        /// nothing here keeps them in step.
        /// </summary>
        public int BomStatusId { get; set; }
        public int? BusinessUnitId { get; set; }
        public string Code { get; set; }
        public string CustomerName { get; set; }
        public string CustomerReference { get; set; }
        public int? CustomerId { get; set; }
        public int? ProductId { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        public string BomStatus { get; set; }
        public int AssemblyType { get; set; }
        public string PalletType { get; set; }
        public int? QuantityPerPallet { get; set; }
        public string PalletDimensions { get; set; }
        public string Machine { get; set; }
    }
}
