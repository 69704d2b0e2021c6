/*
 * Maps one row of an sqlite-net table: id is assigned by SQLite on insert, the NotNull columns
 * reject null, and approvalProblems may stay null.
 */
using SQLite;
using System;

namespace ERP.Entities.Mobile.LogDatabase
{
    public class logdoc
    {
        [PrimaryKey]
        [AutoIncrement]
        public int id { get; set; }

        [NotNull]
        public DateTime fecha { get; set; }

        [NotNull]
        public string tipo { get; set; }
        
        [NotNull]
        public string numero { get; set; }

        [NotNull]
        public byte[] data { get; set; }
        
        public string approvalProblems { get; set; }
    }
}
