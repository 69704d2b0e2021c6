/*
 * Maps a rate row keyed by a 3-character code, with two required decimals (pica and monto), a
 * required ctareticaID, an optional tarbombID and a required impuestoID. The tarbomb property is
 * marked Ignore, so code that needs it must look it up by tarbombID.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class tarica
    {
        private string m_codigo;
        [PrimaryKey, MaxLength(3)]
        public string codigo { get => m_codigo; set => m_codigo = value; }

        private string m_detalle;
        [MaxLength(60), NotNull]
        public string detalle { get => m_detalle; set => m_detalle = value; }

        private decimal m_pica;
        [NotNull]
        public decimal pica { get => m_pica; set => m_pica = value; }
        private decimal m_monto;
        [NotNull]
        public decimal monto { get => m_monto; set => m_monto = value; }
        private string m_ctareticaID;
        [MaxLength(15), NotNull]
        public string ctareticaID { get => m_ctareticaID; set => m_ctareticaID = value; }

        /// <summary>
        /// Optional, with the same 3-character size as tarbomb.codigo.
        /// </summary>
        private string m_tarbombID;
        [MaxLength(3)]
        public string tarbombID { get => m_tarbombID; set => m_tarbombID = value; }
        private int m_tiporetencion;
        [NotNull]
        public int tiporetencion { get => m_tiporetencion; set => m_tiporetencion = value; }
        /// <summary>
        /// Must hold a value when the row is inserted, despite the nullable type, because the
        /// column is NOT NULL.
        /// </summary>
        private int? m_impuestoID;
        [NotNull]
        public int? impuestoID { get => m_impuestoID; set => m_impuestoID = value; }

        [Ignore]
        public string sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
        [Ignore]
        public tarbomb tarbomb { get; set; }
    }
}
