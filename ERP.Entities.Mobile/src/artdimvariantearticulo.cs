/*
 * Maps an SQLite row that ties one articulobaseID to one value each of estiloID, tamañoID,
 * configuracionID and colorID, plus atributo text and relacioninstancia. The key is supplied by
 * the caller.
 */
using SQLite;

namespace ERP.Entities.Mobile {
    public class artdimvariantearticulo
    {
        private long m_id;
        [PrimaryKey]
        public long id { get { return m_id; } set { m_id = value;} }
        private string m_atributo;
        [MaxLength(13), NotNull]
        public string atributo { get { return m_atributo; } set { m_atributo = value;} }
        private long m_articulobaseID;
        /// <summary>
        /// NotNull on a long only shapes the column declaration; a C# long always has a value, so
        /// an unset ID is stored as 0 rather than rejected.
        /// </summary>
        [NotNull]
        public long articulobaseID { get { return m_articulobaseID; } set { m_articulobaseID = value;} }
        private long m_relacioninstancia;
        [NotNull]
        public long relacioninstancia { get { return m_relacioninstancia; } set { m_relacioninstancia = value;} }
        /// <summary>
        /// No foreign-key constraint is declared, so nothing in this mapping checks that these IDs
        /// exist in other tables.
        /// </summary>
        private long m_estiloID;
        [NotNull]
        public long estiloID { get { return m_estiloID; } set { m_estiloID = value;} }
        private long m_tamañoID;
        [NotNull]
        public long tamañoID { get { return m_tamañoID; } set { m_tamañoID = value;} }
        private long m_configuracionID;
        [NotNull]
        public long configuracionID { get { return m_configuracionID; } set { m_configuracionID = value;} }
        private long m_colorID;
        [NotNull]
        public long colorID { get { return m_colorID; } set { m_colorID = value;} }

        /// <summary>
        /// Both sg_ properties are marked Ignore, so they are not written on insert and stay at
        /// their defaults after a load.
        /// </summary>
        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
