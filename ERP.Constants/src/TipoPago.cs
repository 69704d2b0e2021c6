/*
 * Payment kinds numbered 1 to 8, so 0 names no member. Efectivo and Cheque have no Display
 * description, while every other member has one.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Constants
{
    public enum TipoPago
    {
        Efectivo = 1,
        Cheque = 2,

        [Display(Description = "Tarjeta débito")]
        TarjetaDebito = 3,


        [Display(Description = "Tarjeta crédito")]
        TarjetaCredito = 4,


        [Display(Description = "Bono")]
        Bono = 5,

        [Display(Description = "Cheque posfechado")]
        ChequePosfechado = 6,


        [Display(Description = "Transacción bancaria")]
        TransaccionBancaria = 7,


        /// <summary>
        /// RedondeoEnEfectivo is 8, the highest value.
        /// </summary>
        [Display(Description = "Redondeo en efectivo")]
        RedondeoEnEfectivo = 8

    }
}
