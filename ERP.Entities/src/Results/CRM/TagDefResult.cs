/*
 * Row with an int id, nombre, a nullable fupdate timestamp and a principal flag.
 */
using System;

namespace ERP.Entities.Results.CRM
{
    public class TagDefResult
    {
        public int id { get; set; }
        
        public string nombre { get; set; }

        public DateTime? fupdate { get; set; }

        public bool principal { get; set; }
    }
}
