
/*
 * Gathers, for one document, withholding rate codes with their percentages and ledger accounts,
 * plus the resulting amounts. The percentages are nullable, so a missing rate stays distinct from
 * zero. The amount fields are plain decimals that default to 0.
 */
namespace ERP.Entities.Results.Taxes
{
    public class DocumentImptoTareteResult
    {
        public string TareteID { get; set; }
        public decimal? TaretePorcent { get; set; }
        public string TareteCuentaID { get; set; }
        public string TareteCuentaInversaID { get; set; }
        public string TareteCreeID { get; set; }
        public decimal? TareteCreePorcent { get; set; }
        public string TareteCREEcuentaID { get; set; }
        public string Tarete_IvaID { get; set; }
        public decimal? TareteIVAporcen { get; set; }
        public string TareteIVACuentaID { get; set; }
        /// <summary>
        /// Holds the taxable base amount. The Vr fields below hold the resulting amounts, one per
        /// tax kind, and each stays 0 unless set.
        /// </summary>
        public decimal TareteVrBaseImponible { get; set; }
        public decimal VrIva { get; set; }
        public decimal VrReteI { get; set; }
        public decimal VrRetef { get; set; }
        public decimal VrReteCree { get; set; }
        public decimal VrReteIc { get; set; }
        public decimal VrBomberil { get; set; }
        public decimal VrImpBolsa { get; set; }
        public string TaricaID { get; set; }
        public decimal? TaricaPorcen { get; set; }
        public string TaricaCuentaID { get; set; }
        public string TaricaDetalle { get; set; }
        public string TarBombID { get; set; }
        public decimal? TarBombPorcen { get; set; }
        public string TarbombCuentaID { get; set; }
        public decimal VrIbuaIcui { get; set; }
    }
}
