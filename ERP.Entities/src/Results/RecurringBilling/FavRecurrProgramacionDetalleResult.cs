/*
 * Holds one detail line of a generated recurring-billing schedule entry: article, quantity, unit
 * value and total.
 */
namespace ERP.Entities.Results.RecurringBilling
{
    public class FavRecurrProgramacionDetalleResult
    {
        public int FavrecurrprogramacionID { get; set; }
        public string NomArticulo { get; set; }
        public decimal CantidadPres { get; set; }
        public decimal Valor { get; set; }
        /// <summary>
        /// Stored as given. Nothing here derives it from CantidadPres times Valor, so the two can
        /// disagree.
        /// </summary>
        public decimal ValorTotal { get; set; }
        public string ArticuloID { get; set; }
    }
}
