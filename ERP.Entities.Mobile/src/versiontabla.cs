/*
 * Maps rows keyed by a name of up to 70 characters, each holding one required integer version. It
 * carries no sg_ properties.
 */
using SQLite;

namespace ERP.Entities.Mobile
{
    public class versiontabla
    {
        private string m_nombre;
        [PrimaryKey, MaxLength(70)]
        public string nombre { get => m_nombre; set => m_nombre = value; }
        private int m_version;
        [NotNull]
        public int version { get => m_version; set => m_version = value; }
    }
}
