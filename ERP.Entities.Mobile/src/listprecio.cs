/*
 * Maps an SQLite table of price lists keyed by a text codigo of up to 6 characters, with inactivo
 * and esprebase flags.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class listprecio
    {
        private string m_codigo;
        /// <summary>
        /// The key is text, so sqlite-net cannot generate it; each row needs a codigo, and
        /// inserting an existing one fails.
        /// </summary>
        [PrimaryKey]
        [MaxLength(6)]
        public string codigo { get { return m_codigo; } set { m_codigo = value;} }
        private string m_nombre;
        [MaxLength(80)]
        [NotNull]
        public string nombre { get { return m_nombre; } set { m_nombre = value;} }
        /// <summary>
        /// Both flags are 0 or 1 columns and default to false on a new instance.
        /// </summary>
        private bool m_inactivo;
        [NotNull]
        public bool inactivo { get { return m_inactivo; } set { m_inactivo = value;} }
        private bool m_esprebase;
        [NotNull]
        public bool esprebase { get { return m_esprebase; } set { m_esprebase = value;} }
        [Ignore]
        public string sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
