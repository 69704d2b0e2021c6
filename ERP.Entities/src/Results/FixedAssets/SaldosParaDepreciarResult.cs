/*
 * Flat result row keyed by cuentaID, articuloID and ccostoID that carries nullable decimal
 * amounts, account codes and a month count, followed by fields from a linked libro deprecia row.
 * It computes nothing, so each value is whatever the producer sets.
 */
using System;

namespace ERP.Entities.Results.FixedAssets
{
    public class SaldosParaDepreciarResult
    {
        public string cuentaID { get; set; }
        public string articuloID { get; set; }
        /// <summary>
        /// Nullable, so a missing amount stays null instead of becoming zero; the other Decimal?
        /// members here behave the same way.
        /// </summary>
        public Decimal? VrSaldo { get; set; }
        public Decimal? VrSaldoDep { get; set; }
        public string ccostoID { get; set; }
        public int areadatosID { get; set; }
        public string ctadepID { get; set; }				
        public string ctagastoID { get; set; }
        public string ctagasto2ID { get; set; }
        public int meses { get; set; }				
        public Decimal? vrsalva { get; set; }
        public Decimal? psalva { get; set; }
        public Decimal? porcegas2 { get; set; }	
        public string terceroID { get; set; }
        public int empresaID { get; set; }
        public string nomccosto { get; set; }
        public string nomareadatos { get; set; }				
        /// <summary>
        /// Stored as given; this class does not derive it from VrSaldo and VrSaldoDep.
        /// </summary>
        public Decimal? SaldoRestDepreciar { get; set; }		
        // Campos libro depreciación
        public int metododeprecia { get; set; }
        public long librodepreciaID { get; set; }
        public Int64? factorconsumoID { get; set; }
        public Decimal consumoestimado { get; set; }
        public string nomlibrodeprecia { get; set; }	
        public string nomcuentaactivofijo { get; set; }
        public string nommetododeprecia { get; set; }
        /// <summary>
        /// A second area id, kept separate from areadatosID.
        /// </summary>
        public int areadatosdepreciaID { get; set; }
    }
}
