/*
 * Maps a rate row keyed by a 3-character code. It holds a name, the piva percentage, a minimum
 * base, an optional one-character letra, up to 4000 characters of datosextra and a required
 * impuestoID. The sg_ properties are not stored.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class tariva
    {
        private string m_codigo;
        [PrimaryKey, MaxLength(3)]
        public string codigo { get => m_codigo; set => m_codigo = value; }

        private string m_nombre;
        [MaxLength(60), NotNull]
        public string nombre { get => m_nombre; set => m_nombre = value; }

        private decimal m_piva;
        [NotNull]
        public decimal piva { get => m_piva; set => m_piva = value; }
        private decimal m_baseminima;
        [NotNull]
        public decimal baseminima { get => m_baseminima; set => m_baseminima = value; }
        private string m_letra;
        [MaxLength(1)]
        public string letra { get => m_letra; set => m_letra = value; }
        private string m_datosextra;
        [MaxLength(4000)]
        public string datosextra { get => m_datosextra; set => m_datosextra = value; }
        /// <summary>
        /// int? with NotNull, so a null value here makes the insert fail the column constraint.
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
