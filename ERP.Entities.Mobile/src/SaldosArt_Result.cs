/*
 * Holds one articuloID and bodegaID with three optional quantities that read null until assigned.
 */
namespace ERP.Entities.Mobile
{
    public class SaldosArt_Result
    {
        public string articuloID { get; set; }
        public string bodegaID { get; set; }
        public decimal? saldoini { get; set; }
        public decimal? cantsalida { get; set; }
        public decimal? saldoactual { get; set; }
    }
}
