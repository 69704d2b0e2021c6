/*
 * Maps a lookup row keyed by a 3-character code, with an optional name of up to 50 characters. The
 * sg_ properties are kept only in memory.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class zona
    {
        private string m_codigo;
        [PrimaryKey, MaxLength(3)]
        public string codigo { get => m_codigo; set => m_codigo = value; }

        private string m_nombre;
        [MaxLength(50)]
        public string nombre { get => m_nombre; set => m_nombre = value; }

        [Ignore]
        public string sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
