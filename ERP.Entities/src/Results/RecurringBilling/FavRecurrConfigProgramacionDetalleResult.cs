/*
 * Holds one detail line of a recurring-billing schedule configuration: article name, quantity and
 * value, keyed to its parent by FavRecurrConfigProgramacionID.
 */
namespace ERP.Entities.Results.RecurringBilling
{
    public class FavRecurrConfigProgramacionDetalleResult
    {
        public int FavRecurrConfigProgramacionID { get; set; }
        public string NomArticulo { get; set; }
        public decimal CantidadPres { get; set; }
        public decimal Valor { get; set; }
    }
}
