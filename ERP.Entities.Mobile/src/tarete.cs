/*
 * Maps a rate row keyed by a 3-character code. It holds a percentage, a minimum base, a
 * tiporetencion, a claseimpuesto, an optional cuentaID of up to 15 characters and a required
 * impuestoID. The sg_ properties are not stored.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class tarete
    {
        private string m_codigo;
        [PrimaryKey, MaxLength(3)]
        public string codigo { get => m_codigo; set => m_codigo = value; }

        private string m_nombre;
        [MaxLength(60), NotNull]
        public string nombre { get => m_nombre; set => m_nombre = value; }
        private decimal m_porcentaje;
        [NotNull]
        public decimal porcentaje { get => m_porcentaje; set => m_porcentaje = value; }
        private decimal m_baseminima;
        [NotNull]
        public decimal baseminima { get => m_baseminima; set => m_baseminima = value; }
        private int m_tiporetencion;
        [NotNull]
        public int tiporetencion { get => m_tiporetencion; set => m_tiporetencion = value; }
        /// <summary>
        /// This column has no NotNull, but a non-nullable int always writes a value, 0 by default.
        /// </summary>
        private int m_claseimpuesto;
        public int claseimpuesto { get => m_claseimpuesto; set => m_claseimpuesto = value; }
        private string m_cuentaID;
        [MaxLength(15)]
        public string cuentaID { get => m_cuentaID; set => m_cuentaID = value; }
        /// <summary>
        /// The property is nullable in C#, but the column is NOT NULL, so inserting a row whose
        /// impuestoID is still null is rejected.
        /// </summary>
        private int? m_impuestoID;
        [NotNull]
        public int? impuestoID { get => m_impuestoID; set => m_impuestoID = value; }

        [Ignore]
        public string sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
