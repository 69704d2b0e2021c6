/*
 * Pairs an ArticuloID with the FechaDesdeRecosteo date.
 */
using System;

namespace ERP.Entities.Results.Inventory
{
    public class ArticuloSugeridoParaCosteoItinventResult
    {
        public string ArticuloID { get; set; }
        public DateTime FechaDesdeRecosteo { get; set; }
    }
}
