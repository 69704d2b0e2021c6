/*
 * Maps an SQLite table keyed by a text codigo of up to 7 characters, with a required nombre.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class linea
    {
        private string m_codigo;
        [PrimaryKey]
        [MaxLength(7)]
        public string codigo { get { return m_codigo; } set { m_codigo = value;} }
        private string m_nombre;
        [MaxLength(50)]
        [NotNull]
        public string nombre { get { return m_nombre; } set { m_nombre = value;} }
        /// <summary>
        /// Here sg_cambio is a string, unlike the long used in the art tables; it is ignored by the
        /// table either way.
        /// </summary>
        [Ignore]
        public string sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
