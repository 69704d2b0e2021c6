/*
 * Maps one row linking a terceroID, sized like tercero.id, to a grupoterID code with a required
 * predet flag. The int key is not generated, and the sg_ properties are not stored.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class tergrupo
    {
        private int m_id;
        [PrimaryKey]
        public int id { get => m_id; set => m_id = value; }
        private string m_terceroID;
        [MaxLength(20), NotNull]
        public string terceroID { get => m_terceroID; set => m_terceroID = value; }

        private string m_grupoterID;
        [MaxLength(8), NotNull]
        public string grupoterID { get => m_grupoterID; set => m_grupoterID = value; }

        /// <summary>
        /// Nothing here stops several rows for one terceroID from all having predet set to true.
        /// </summary>
        private bool m_predet;
        [NotNull]
        public bool predet { get => m_predet; set => m_predet = value; }

        [Ignore]
        public int sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }



    }

}
