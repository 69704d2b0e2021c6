/*
 * Holds stored credit and balance figures and computes available credit on every read from Cupo,
 * ValorCreditoGuardado, SaldoCartera and CreditoFacturaActual.
 */
using System;

namespace ERP.Entities.Mobile.Results.AccountsReceivable
{
    public class CarteraInfoResult
    {
        public decimal SaldoCartera { get; set; }
        public decimal PorcentSaldocartera { get; set; }
        public decimal Anticipo { get; set; }
        public decimal CarteraVencida { get; set; }
        public decimal Cupo { get; set; }
        public decimal PorcentCupo { get; set; }
        public decimal ValorCreditoGuardado { get; set; }
        public decimal CreditoFacturaActual { get; set; }       
        public decimal PorcentCreditoFacturaActual { get; set; }
        /// <summary>
        /// Lo  que me muestra visual
        /// </summary>
        public decimal CupodisponibleParcial
        {
            get
            {
                // A zero Cupo returns 0 whatever the other figures; otherwise Cupo plus saved
                // credit minus balance, e.g. 1000 + 200 - 700 = 500, which can go negative.
                if (Cupo == 0) return 0;
                return Cupo + ValorCreditoGuardado - SaldoCartera;
            }

        }
        /// <summary>
        /// Takes the current invoice's credit off the partial figure, e.g. 500 - 150 = 350; with
        /// Cupo 0 it yields minus CreditoFacturaActual, not 0.
        /// </summary>
        public decimal Cupodisponible
        {
            get
            {
                return CupodisponibleParcial - CreditoFacturaActual;
            }
        }
        public string Calificacion { get; set; }
        public bool PermitidoTemporalFacturarConCarteraVencida { get; set; }
        public DateTime? FechaExpira { get; set; }
    }
}
