/*
 * Maps a per-company SQLite lookup row holding a code of up to 10 characters and a description of
 * up to 60. The id is supplied by the caller, and the sg_ properties are not persisted.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class gstareaservicio
    {
        private long m_id;
        [PrimaryKey]
        public long id { get => m_id; set => m_id = value; }

        private int m_empresaID;
        [NotNull]
        public int empresaID { get => m_empresaID; set => m_empresaID = value; }
        private string m_codigo;
        [MaxLength(10), NotNull]
        public string codigo { get => m_codigo; set => m_codigo = value; }

        private string m_descripcion;
        [MaxLength(60), NotNull]
        public string descripcion { get => m_descripcion; set => m_descripcion = value; }
        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
