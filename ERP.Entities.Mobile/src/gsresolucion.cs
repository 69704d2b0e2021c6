/*
 * Maps a per-company SQLite lookup row with a code of up to 10 characters and a name of up to 60.
 * The long id has no AutoIncrement, so each row needs its own id before insert. The sg_ properties
 * are not stored.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class gsresolucion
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

        private string m_nombre;
        [MaxLength(60), NotNull]
        public string nombre { get => m_nombre; set => m_nombre = value; }
        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
