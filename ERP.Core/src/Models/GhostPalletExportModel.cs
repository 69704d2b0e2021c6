namespace ERP.Core.Models
{
    /// <summary>
    /// One ghost pallet label to print: the product, customer and production order row picked on
    /// the ghost pallet finder, the quantity to split into pallets and how many labels to print.
    /// The finder clones it once per pallet and fills the pallet's quantity, label number and
    /// barcode.
    /// </summary>
    public class GhostPalletExportModel
    {
        public int? ProductId { get; set; }

        public int? CustomerId { get; set; }

        public int? ProductionOrderRowId { get; set; }

        public decimal Quantity { get; set; }

        public int QuantityPerPallet { get; set; }

        public int LabelsNumber { get; set; }

        public int LabelsPerPallet { get; set; }

        public int PalletQuantity { get; set; }

        public int CurrentLabelNumber { get; set; }

        public string BarcodeNumber { get; set; }

        /// <summary>
        /// The label count and the quantity per pallet must both be set and positive.
        /// </summary>
        public bool Validate()
        {
            return LabelsNumber > 0 && QuantityPerPallet > 0;
        }

        public GhostPalletExportModel Clone()
        {
            return (GhostPalletExportModel)MemberwiseClone();
        }

        /// <summary>
        /// The label's barcode: the production order row (else the product), the label number and
        /// the pallet's quantity.
        /// </summary>
        public string GetBarcodeNumber()
        {
            return $"{ProductionOrderRowId ?? ProductId}-{CurrentLabelNumber}-{PalletQuantity}";
        }
    }
}
