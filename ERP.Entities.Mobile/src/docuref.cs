/*
 * Maps a reference row to SQLite in which refstrid, refid, reftabla, nombre and empresaID together
 * form one composite unique index, with a type and a url kept alongside. Each property wraps a
 * private field with no change notification.
 */
namespace ERP.Entities.Mobile
{
    public class docuref
    {
        long m_id;

        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public long id 
        {
            get { return m_id; }
            set { m_id = value; }
        }
        

        int m_empresaID;

        /// <summary>
        /// All five Unique attributes share one Name, so sqlite-net builds a single index ordered
        /// by Order: refstrid, refid, reftabla, nombre, empresaID. SQLite treats NULLs as distinct
        /// in a unique index, so two rows with otherwise equal values and a null reftabla do not
        /// conflict.
        /// </summary>
        [SQLite.NotNull]
        [SQLite.Unique(Name = "sqlite_autoindex_docuref_1", Order = 4)]
        public int empresaID 
        {
            get { return m_empresaID; }
            set { m_empresaID = value; }
        }
        

        long? m_reftabla;

        [SQLite.Unique(Name = "sqlite_autoindex_docuref_1", Order = 2)]
        public long? reftabla 
        {
            get { return m_reftabla; }
            set { m_reftabla = value; }
        }
        

        long m_refid;

        [SQLite.Unique(Name = "sqlite_autoindex_docuref_1", Order = 1)]
        public long refid 
        {
            get { return m_refid; }
            set { m_refid = value; }
        }
        

        string m_refstrid;

        [SQLite.Unique(Name = "sqlite_autoindex_docuref_1", Order = 0)]
        [SQLite.MaxLength(50)]
        
        public string refstrid 
        {
            get { return m_refstrid; }
            set { m_refstrid = value; }
        }
        

        string m_nombre;

        [SQLite.Unique(Name = "sqlite_autoindex_docuref_1", Order = 3)]
        [SQLite.MaxLength(50)]
        public string nombre 
        {
            get { return m_nombre; }
            set { m_nombre = value; }
        }
        

        string m_tipo;

        [SQLite.MaxLength(50)]
        public string tipo 
        {
            get { return m_tipo; }
            set { m_tipo = value; }
        }
        

        string m_url;

        
        /// <summary>
        /// No MaxLength, so url gets no declared length.
        /// </summary>
        public string url 
        {
            get { return m_url; }
            set { m_url = value; }
        }
        
    }
}
