/*
 * Header of one document with parties, totals, state and flags, plus three child collections of
 * item, accounting and payment lines that start as empty HashSets.
 */
using System;
using System.Collections.Generic;

namespace ERP.Entities.DTO
{
    public class documentoDTO
    {

        public int id { get; set; }
        public string tipo { get; set; }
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
        /// versionfila holds raw bytes and starts null; nothing in this class reads or compares it.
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
        public short estadoadicional{ get; set; }

        /// <summary>
        /// The collections are virtual and typed as ICollection, so another collection type can be
        /// assigned. Because none of the line classes overrides Equals, the default HashSet uses
        /// reference equality, and two separate line objects with equal values both stay in the
        /// set.
        /// </summary>
        public virtual ICollection<itartDTO> Itarts { get; set; } = new HashSet<itartDTO>();
        public virtual ICollection<itcontabDTO> Itcontabs { get; set; } = new HashSet<itcontabDTO>();
        public virtual ICollection<itfpagoDTO> Itfpagos { get; set; } = new HashSet<itfpagoDTO>();
    }
}
