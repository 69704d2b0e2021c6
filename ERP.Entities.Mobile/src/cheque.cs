/*
 * Maps one cheque to a SQLite table through sqlite-net attributes, keyed by a Guid, with the bank
 * held as a tercero object that is kept out of the table.
 */
using System;
using SQLite;

namespace ERP.Entities.Mobile
{
    public class cheque
    {
        [PrimaryKey]
        public Guid chequeID { get; set; }

        [MaxLength(40), NotNull]
        public string chequenum { get; set; }

        [NotNull]
        public DateTime fecha { get; set; }

        [MaxLength(20)]
        public string beneficiarioID { get; set; }

        [MaxLength(20)]
        public string titularID { get; set; }

        [MaxLength(20)]
        public string bancoID { get; set; }

        [MaxLength(30)]
        public string cuentabancaria { get; set; }


        [NotNull]
        public decimal valor { get; set; }

        /// <summary>
        /// Not a column, so it stays null on a loaded row until other code assigns it.
        /// </summary>
        [Ignore]
        public tercero banco { get; set; }
    }
}
