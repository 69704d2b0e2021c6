/*
 * Holds a document header for a local SQLite table through sqlite-net attributes. Its line
 * collections for articles, accounting entries and payments are marked Ignore, so the table gets
 * no columns for them. Each line type carries a documentID that points back to a header.
 */
using System;
using System.Collections.Generic;
using SQLite;
namespace ERP.Entities.Mobile.DTO
{
    public class documentoDTO
    {
        /// <summary>
        /// Creating the three sets here lets lines be added to a new document without null checks;
        /// the line DTOs do not override Equals, so the HashSets compare by reference and two
        /// separate objects with equal values both stay.
        /// </summary>
        public documentoDTO()
        {
            Itarts = new HashSet<itartDTO>();
            Itcontabs = new HashSet<itcontabDTO>();
            Itfpagos = new HashSet<itfpagoDTO>();
        }
        /// <summary>
        /// The primary key has no AutoIncrement, so the caller must give each document a distinct
        /// id before insert, or sqlite-net rejects the duplicate key.
        /// </summary>
        [PrimaryKey]
        public int id { get; set; }
        public string tipo { get;set; }
        public string numero { get; set; }
        public DateTime fecha { get; set; }
        public DateTime? fecha1 { get; set; }
        public DateTime? logfecreopkt { get; set; }
        public DateTime? logfecreo { get; set; }
        public string clienteID { get; set; }
        public string nomcliente { get; set; }
        public decimal vrtotal { get; set; }
        public string estado { get; set; }
        public int numeroint { get; set; }        
        /// <summary>
        /// versionfila is a byte array, which sqlite-net stores as a blob column.
        /// </summary>
        public byte[] versionfila { get; set; }      
        public string vendedorID { get; set; }
        public string nomvendedor { get; set; }       
        public decimal vriva { get; set; }        
        public decimal vrsubtotal { get; set; }       
        public string nomciudad { get; set; }
        public string observac { get; set; }
        public string observac2 { get; set; }        
        public string msjreqaprobcomer { get; set; }        
        public string bodegaID { get; set; }
        public string bodega2ID { get; set; }
        public bool anulado { get; set; }
        public string clasedoc { get; set; }
        public bool eselectronica { get; set; }
        public short estadoadicional { get; set; }
        /// <summary>
        /// Ignore keeps these lines out of this table, so saving a document does not save its
        /// lines; they must be stored separately, each with its documentID.
        /// </summary>
        [Ignore]
        public ICollection<itartDTO> Itarts { get; set; }
        [Ignore]
        public ICollection<itcontabDTO> Itcontabs { get; set; }
        [Ignore]
        public ICollection<itfpagoDTO> Itfpagos { get; set; }
    }
}
