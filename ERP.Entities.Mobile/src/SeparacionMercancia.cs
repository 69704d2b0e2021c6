/*
 * Maps a local SQLite table whose rows each name a document by doctipo and docnumero and carry an
 * integer estado and optional respuestaservidor text. No unique index covers the document pair, so
 * the same document can be stored more than once.
 */
using SQLite;
using Fennetix.Common.Core;

namespace ERP.Entities.Mobile {
    public class separacionmercancia : BindableBase
    {
        
        private int m_id;
        /// <summary>
        /// With AutoIncrement on an int primary key, an instance inserted with id 0 gets a new
        /// rowid from SQLite, and sqlite-net writes it back into id.
        /// </summary>
        [AutoIncrement]
        [PrimaryKey]
        public int id { get { return m_id; } set { m_id = value;} }
        
        private string m_doctipo;
        [MaxLength(4), NotNull]
        public string doctipo { get { return m_doctipo; } set { m_doctipo = value;} }
        private string m_docnumero;
        [MaxLength(10), NotNull]
        public string docnumero { get { return m_docnumero; } set { m_docnumero = value;} }
        private int m_estado;
        [NotNull]
        public int estado { get { return m_estado; } set { m_estado = value; } }
        private string m_respuestaservidor;
        public string respuestaservidor { get { return m_respuestaservidor; } set { m_respuestaservidor = value;} }
    }
}
