/*
 * Holds one line of a recurring-billing template: article, quantity, value and resource. As a
 * BindableUI subclass it can be bound, and it keeps a back-reference to its template.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.RecurringBilling
{
    public class FavRecurrPlantillaDetalleResult : BindableUI
    {
        public int Id { get; set; }
        public int FavRecurrPlantillaID { get; set; }
        public string ArticuloID { get; set; }
        public string NomArticulo { get; set; }
        public decimal Cantidad { get; set; }
        public decimal Valor { get; set; }
        public string RecursoID { get; set; }
        /// <summary>
        /// Back-reference to the owning template. Nothing here assigns it, so it stays null unless
        /// the code that builds the line sets it.
        /// </summary>
        public FavRecurrPlantillaResult FavRecurrPlantillaResult { get; set; }
    }
}
