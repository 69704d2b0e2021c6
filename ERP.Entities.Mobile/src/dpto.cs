/*
 * Maps one sqlite-net row keyed by a string codigo of up to 5 characters, with a required nombre
 * and paisID.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class dpto
    {
        #region Campos Privados
        private string m_codigo;
        private string m_nombre;
        private string m_paisID;
        #endregion

        #region Campos Publicos
        [PrimaryKey, MaxLength(5)]
        public string codigo { get => m_codigo; set => m_codigo = value; }

        [MaxLength(50), NotNull]
        public string nombre { get => m_nombre; set => m_nombre = value; }

        [MaxLength(3), NotNull]
        public string paisID { get => m_paisID; set => m_paisID = value; }

        #endregion

        #region Propiedades No Mapeadas
        /// <summary>
        /// sg_cambio and sg_accion are [Ignore], so they never reach the table and come back null
        /// from a query.
        /// </summary>
        [Ignore]
        public string sg_cambio { get; set; }

        [Ignore]
        public string sg_accion { get; set; }
        #endregion
    }
}
