/*
 * Fixed asset transaction kinds numbered 0 to 14 in declaration order, each with a Display
 * description. Several base kinds come with an adjustment kind: Adquisicion 0 with AjusteAdquision
 * 1, Depreciacion 2 with AjusteDepreciacion 3, and Revalorizacion 4 with AjusteRevalorizacion 5.
 * The member spelled AjusteAdquision shows as "Ajuste Adquisicion", and
 * MetodoDeAmortizacionDepreciacionEspecial is the highest value at 14.
 */
using System.ComponentModel.DataAnnotations;
namespace ERP.Constants
{
    public enum atfTipoTransaccion {
        [Display(Description = "Adquisicion")]
        Adquisicion,

        [Display(Description = "Ajuste Adquisicion")]
        AjusteAdquision,

        [Display(Description = "Depreciacion")]
        Depreciacion,

        [Display(Description = "Ajuste Depreciacion")]
        AjusteDepreciacion,

        [Display(Description = "Revalorizacion")]
        Revalorizacion,

        [Display(Description = "Ajuste Revalorizacion")]
        AjusteRevalorizacion,
        [Display(Description = "Ajuste De Devaluacion")]
        AjusteDeDevaluacion,

        [Display(Description = "Venta")]
        Venta,

        [Display(Description = "Cancelacion Merma")]
        CancelacionMerma,

        [Display(Description = "Provision Reserva")]
        ProvisionReserva,

        [Display(Description = "Transferir Desde Inventario Reservado")]
        TransferirDesdeInventReservado,

        [Display(Description = "Depreciacion Extraordinaria")]
        DepreciacionExtraordinaria,

        [Display(Description = "Aumento Excepcional")]
        AumentoExcepcional,

        [Display(Description = "Reduccion Excepcional")]
        ReduccionExcepcional,

        [Display(Description = "Metodo de Amortizacion Depreciacion Especial")]
        MetodoDeAmortizacionDepreciacionEspecial
    }
}
