/*
 * Maps a SQLite row that pairs a grupoimpto Id with an imptoimpuesto id, matched by their integer
 * types. The key is caller-supplied, and the sg_ properties are never stored.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class grupoimptodetalle
    {
        private int m_Id;
        [PrimaryKey, NotNull]
        public int Id { get => m_Id; set => m_Id = value; }
        private int m_grupoimptoID;
        [NotNull]
        public int grupoimptoID { get => m_grupoimptoID; set => m_grupoimptoID = value; }
        private int m_imptoimpuestoID;
        [NotNull]
        public int imptoimpuestoID { get => m_imptoimpuestoID; set => m_imptoimpuestoID = value; }

        [Ignore]
        public int sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }




    }
}
