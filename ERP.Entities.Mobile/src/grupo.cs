/*
 * Maps a group row keyed by an eight-character codigo. grupopadre holds another group's code of
 * the same length and may be null. The related-object and list properties are marked Ignore, so
 * SQLite-net never fills them and other code must.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
    public partial class grupo
    {

        private string m_codigo;
        [PrimaryKey, MaxLength(8)]
        public string codigo
        {
            get { return m_codigo; }
            set
            {
                m_codigo = value;
            }
        }
        private string m_nombre;
        [MaxLength(50), NotNull]
        public string nombre
        {
            get { return m_nombre; }
            set
            {
                m_nombre = value;
            }
        }
        private string m_grupopadre;
        [MaxLength(8)]
        public string grupopadre
        {
            get { return m_grupopadre; }
            set
            {
                m_grupopadre = value;
            }
        }
        [Ignore]
        public string sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
        [Ignore]
        public grupo grupo_grupopadre { get; set; }
        [Ignore]
        public List<grupo> grupos { get; set; }

        /// <summary>
        /// Carries both Ignore, for SQLite-net, and the DataAnnotations NotMapped marker, so
        /// neither mapping layer treats it as a column.
        /// </summary>
        [Ignore, NotMapped]
        public List<string> JerarqIds { get; set; }

        public grupo()
        {
        }
    }
}
