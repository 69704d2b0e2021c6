/*
 * Maps a SQLite table keyed by a caller-supplied integer Id with a required name. The two sg_
 * properties stay in memory and are never stored.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class grupoimpto
    {
        private int m_Id;
        [PrimaryKey, NotNull]
        public int Id { get => m_Id; set => m_Id = value; }

        private string m_nombre;
        [MaxLength(300), NotNull]
        public string nombre { get => m_nombre; set => m_nombre = value; }

        [Ignore]
        public int sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
