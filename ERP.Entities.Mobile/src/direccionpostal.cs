/*
 * Describes a dated postal address row for SQLite, linking street, free-text address, coordinates
 * and city code to the record in dircontactbaseID for the window from validodesde to validohasta.
 */
using System;

namespace ERP.Entities.Mobile
{
    public class direccionpostal
    {
        /// <summary>
        /// Without AutoIncrement, sqlite-net inserts whatever id holds, so callers must set a
        /// distinct id before insert.
        /// </summary>
        [SQLite.PrimaryKey]
        public Int64 id { get; set; }

        [SQLite.NotNull]
        public Int64 dircontactbaseID { get;set;}

        [SQLite.NotNull]
        [SQLite.MaxLength(250)]
        public string calle { get;set;}


        [SQLite.MaxLength(20)]
        public string numcalle { get; set; }

        [SQLite.NotNull]
        [SQLite.MaxLength(250)]
        public string direccion { get;set;}

        [SQLite.NotNull]
        public decimal latitud { get; set; }
        [SQLite.NotNull]
        public decimal longitud { get; set; }

        [SQLite.NotNull]
        public DateTime validodesde { get; set; }

        [SQLite.NotNull]
        public DateTime validohasta { get; set; }
        
        [SQLite.MaxLength(8)]
        public string ciudadID { get; set; }


        /// <summary>
        /// sg_cambio and sg_accion have no columns; they exist only on the object.
        /// </summary>
        [SQLite.Ignore]
        public Int64? sg_cambio { get; set; }

        [SQLite.Ignore]
        public string sg_accion { get; set; }
    }
}
