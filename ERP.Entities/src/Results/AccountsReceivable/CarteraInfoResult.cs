/*
 * Holds a credit snapshot and derives the available credit from it. CupodisponibleParcial
 * subtracts SaldoCartera from Cupo plus ValorCreditoGuardado, and Cupodisponible then removes the
 * current invoice's credit.
 */
using System;

namespace ERP.Entities.Results.AccountsReceivable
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
        /// <summary>
        /// A Cupo of zero yields zero. Otherwise, for example, Cupo 1000 plus ValorCreditoGuardado
        /// 200 minus SaldoCartera 700 gives 500, and the result can go negative.
        /// </summary>
        public decimal CupodisponibleParcial
        {
            get
            {
                if (Cupo == 0) { return 0; }

                return Cupo + ValorCreditoGuardado - SaldoCartera;
            }
        }

        public decimal CreditoFacturaActual { get; set; }

        public decimal PorcentCreditoFacturaActual { get; set; }
        /// <summary>
        /// Not clamped: with CupodisponibleParcial 500 and CreditoFacturaActual 150 it gives 350,
        /// and with Cupo zero it gives the negative of CreditoFacturaActual.
        /// </summary>
        public decimal Cupodisponible
        {
            get
            {
                return CupodisponibleParcial - CreditoFacturaActual;
            }
        }

        public string Calificacion { get; set; }

        /// <summary>
        /// cuando no cumple con supremo de saldo, plazo y moras, pero es posible facturar de manera temporal
        /// </summary>
        public bool PermitidoTemporalFacturarConCarteraVencida { get; set; }
        public DateTime? FechaExpira { get; set; }
    }
}
