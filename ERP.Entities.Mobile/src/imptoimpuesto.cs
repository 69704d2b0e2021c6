/*
 * Maps a per-company tax row with a code and a name. Its integer id has the same type as the
 * imptoimpuestoID columns in grupoimptodetalle and itartimpto. The key is caller-assigned, and the
 * sg_ properties are not stored.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class imptoimpuesto
    {
        private int m_id;
        [PrimaryKey, NotNull]
        public int id { get => m_id; set => m_id = value; }
        private int m_empresaID;
        [NotNull]
        public int empresaID { get => m_empresaID; set => m_empresaID = value; }
        private string m_codigo;
        [MaxLength(20), NotNull]
        public string codigo { get => m_codigo; set => m_codigo = value; }

        private string m_nombre;
        [MaxLength(200), NotNull]
        public string nombre { get => m_nombre; set => m_nombre = value; }
        /// <summary>
        /// This and claseimpuesto are the only mapped columns here that accept null.
        /// </summary>
        private int? m_impuestobaseID;
        public int? impuestobaseID { get => m_impuestobaseID; set => m_impuestobaseID = value; }

        private int? m_claseimpuesto;
        public int? claseimpuesto { get => m_claseimpuesto; set => m_claseimpuesto = value; }
        [Ignore]
        public int sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
