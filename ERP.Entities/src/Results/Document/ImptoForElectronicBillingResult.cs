/*
 * Groups one document's tax figures: the Vr amounts are non-nullable decimals that read 0 when
 * unset, while the Porcent and porcen fields are decimal?, so a missing percentage is null, not 0.
 * DocumentElectronicBillingResult creates one of these in its constructor.
 */
namespace ERP.Entities.Results.Document
{
    public class ImptoForElectronicBillingResult
    {
        public decimal? TaretePorcent { get; set; }
        public decimal? TareteCreePorcent { get; set; }
        public decimal? TareteIVAporcen { get; set; }
        public decimal VrIva { get; set; }
        public decimal VrIco { get; set; }
        public decimal VrReteI { get; set; }
        public decimal VrRetef { get; set; }
        public decimal VrReteCree { get; set; }
        public decimal VrReteIc { get; set; }
        public decimal VrBomberil { get; set; }
        public decimal VrImpBolsa { get; set; }
        public decimal? TaricaPorcent { get; set; }
        public decimal? TarBombPorcen { get; set; }


    }
}
