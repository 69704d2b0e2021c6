/*
 * Maps an expense category row for SQLite-net. Each property wraps a private field that its setter
 * stores without checks, and the attributes on the properties define the column constraints. The
 * two sg_ properties are marked Ignore, so they live only in memory and are never read from or
 * written to the table.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
    public partial class categoriagasto
    {

        private long m_id;
        /// <summary>
        /// The key is not AutoIncrement, so callers must assign id before inserting a row.
        /// </summary>
        [PrimaryKey]
        public long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
            }
        }

        private int m_empresaID;
        /// <summary>
        /// Together with codigo this forms one composite unique index. codigo has Order 0 and
        /// empresaID has Order 1, so the index columns run (codigo, empresaID). The same codigo may
        /// repeat across different empresaID values but not within one.
        /// </summary>
        [NotNull, Unique(Name = "sqlite_autoindex_categoriagasto_1", Order = 1)]
        public int empresaID
        {
            get { return m_empresaID; }
            set
            {
                m_empresaID = value;
            }
        }

        private string m_codigo;
        [MaxLength(30), NotNull, Unique(Name = "sqlite_autoindex_categoriagasto_1", Order = 0)]
        public string codigo
        {
            get { return m_codigo; }
            set
            {
                m_codigo = value;
            }
        }

        private string m_nombre;
        [MaxLength(60), NotNull]
        public string nombre
        {
            get { return m_nombre; }
            set
            {
                m_nombre = value;
            }
        }

        private bool m_usoproyecto;
        [NotNull]
        public bool usoproyecto
        {
            get { return m_usoproyecto; }
            set
            {
                m_usoproyecto = value;
            }
        }

        private bool m_usogasto;
        [NotNull]
        public bool usogasto
        {
            get { return m_usogasto; }
            set
            {
                m_usogasto = value;
            }
        }

        private bool m_usoproduccion;
        [NotNull]
        public bool usoproduccion
        {
            get { return m_usoproduccion; }
            set
            {
                m_usoproduccion = value;
            }
        }

        private int m_areadatosID;
        [NotNull]
        public int areadatosID
        {
            get { return m_areadatosID; }
            set
            {
                m_areadatosID = value;
            }
        }

        [Ignore]
        public long? sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
        public categoriagasto()
        {
        }
    }
}
