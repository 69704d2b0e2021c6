/*
 * Maps an SQLite table keyed by a codigo of up to 8 characters, with a required nombre and an
 * optional observacion.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class marca
    {
        private string m_codigo;
        [PrimaryKey]
        [MaxLength(8)]
        public string codigo { get { return m_codigo; } set { m_codigo = value;} }
        private string m_nombre;
        [MaxLength(50)]
        [NotNull]
        public string nombre { get { return m_nombre; } set { m_nombre = value;} }
        private string m_observacion;
        /// <summary>
        /// int.MaxValue sets no practical limit on observacion, and the column has no NotNull, so
        /// null is allowed.
        /// </summary>
        [MaxLength(int.MaxValue)]
        public string observacion { get { return m_observacion; } set { m_observacion = value;} }
        [Ignore]
        public string sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
