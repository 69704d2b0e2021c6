/*
 * Holds a recurring-billing schedule configuration for one customer and template: frequency texts,
 * interval, day of month, optional month and a date range. Its detail lines sit in a BindingList,
 * so a bound control sees additions and removals.
 */
using System;
using System.ComponentModel;

namespace ERP.Entities.Results.RecurringBilling
{
    public class FavRecurrConfigProgramacionResult
    {
        public int Id { get; set; }
        public int PlantillaID { get; set; }
        public string ClienteID { get; set; }
        public string NomCliente { get; set; }
        public string DescripTipoProgramacion { get; set; }
        public string DescripFrecuencia { get; set; }
        public int Cada { get; set; }
        public int DiaMes { get; set; }
        public DateTime FechaDesde { get; set; }
        public DateTime FechaHasta { get; set; }
        public string NomPlantilla { get; set; }
        public BindingList<FavRecurrConfigProgramacionDetalleResult> Detalles { get; set; }
        public int? Mes { get; set; }

        /// <summary>
        /// Creating the list here makes Detalles non-null on a fresh object, so callers can add
        /// lines without a null check. The public setter still lets it be replaced, including with
        /// null.
        /// </summary>
        public FavRecurrConfigProgramacionResult()
        {
            Detalles = new BindingList<FavRecurrConfigProgramacionDetalleResult>();
        }
    }
}
