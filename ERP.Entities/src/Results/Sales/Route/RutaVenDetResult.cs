/*
 * Carries one route detail row that ties a customer and a salesperson to a route, with a visit
 * order and scheduling data. That data covers frequency and interval, day and week numbers held as
 * 16-bit values, start and end dates, and a day of the month.
 */
using System;

namespace ERP.Entities.Results.Sales.Route
{
    public class RutaVenDetResult
    {
        public int id { get; set; }
        public int rutavenID { get; set; }
        public string clienteID { get; set; }
        public string vendedorID { get; set; }
        public int orden { get; set; }
        public string frecuencia { get; set; }
        public int cada { get; set; }
        public Int16 diasemana { get; set; }
        public Int16 semana { get; set; }
        public string nomcliente { get; set; }
        public string nomdiasemana { get; set; }
        public string tipoprogramacion { get; set; }
        public string nomtipoprogramacion { get; set; }
        public DateTime fechainicio { get; set; }
        public DateTime fechafin { get; set; }
        public string NombreRutaven { get; set; }
        /// <summary>
        /// Holds seven independent day flags, kept separately from the single diasemana number,
        /// plus display names and a schedule description alongside the ids.
        /// </summary>
        public bool lun { get; set; }
        public bool mar { get; set; }
        public bool mie { get; set; }
        public bool jue { get; set; }
        public bool vie { get; set; }
        public bool sab { get; set; }
        public bool dom { get; set; }
        public int diames { get; set; }

        public string DescripcionProgramacion { get; set; }
    }
}
