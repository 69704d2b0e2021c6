/*
 * Maps a lookup row keyed by a code of up to 3 characters, with a name and a required percentage.
 * tarica.tarbombID uses the same 3-character size, and the sg_ properties are not stored.
 */
using Fennetix.Common.Core;
using SQLite;

namespace ERP.Entities.Mobile
{
    public class tarbomb 
    {
        private string m_codigo;
        [PrimaryKey, MaxLength(3)]
        public string codigo { get => m_codigo; set => m_codigo = value; }

        private string m_nombre;
        [MaxLength(30), NotNull]
        public string nombre { get => m_nombre; set => m_nombre = value; }
        private decimal m_porcentaje;
        [NotNull]
        public decimal porcentaje { get => m_porcentaje; set => m_porcentaje = value; }
        [Ignore]
        public string sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
    }
}
