/*
 * Maps one sqlite-net table row with an integer id, a required codigo and nombre, and empresaID.
 * The properties are plain and raise no change notification.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class devolcausal
    {

        #region Campos Privados
        private int m_id;
        private string m_codigo;
        private string m_nombre;
        private int m_empresaID;
        #endregion

        #region Campos Publicos
        /// <summary>
        /// There is no AutoIncrement, so the id set on the object is the one inserted. Inserting a
        /// repeated id breaks the primary key constraint.
        /// </summary>
        [PrimaryKey]
        public int id { get => m_id; set => m_id = value; }

        [MaxLength(50), NotNull]
        public string codigo { get => m_codigo; set => m_codigo = value; }

        [MaxLength(200), NotNull]
        public string nombre { get => m_nombre; set => m_nombre = value; }

        [NotNull]
        public int empresaID { get => m_empresaID; set => m_empresaID = value; }
        #endregion

    }
}
