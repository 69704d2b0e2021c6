/*
 * Holds a recurring-billing template, an ID and a name, with its lines as an enumerable that the
 * constructor starts as an empty List.
 */
using System.Collections.Generic;

namespace ERP.Entities.Results.RecurringBilling
{
    public class FavRecurrPlantillaResult
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public IEnumerable<FavRecurrPlantillaDetalleResult> FavRecurrPlantillaDetalleResults { get; set; }

        /// <summary>
        /// Starting with an empty List means a new template enumerates zero lines instead of
        /// throwing on a null enumerable.
        /// </summary>
        public FavRecurrPlantillaResult()
        {
            FavRecurrPlantillaDetalleResults = new List<FavRecurrPlantillaDetalleResult>();
        }
    }
}
