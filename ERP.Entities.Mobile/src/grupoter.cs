/*
 * Maps a group row with a code key and a required name as auto-properties. The sg_ properties are
 * marked Ignore and are never stored.
 */
using System.ComponentModel.DataAnnotations.Schema;
using SQLite;


namespace ERP.Entities.Mobile
{
    public partial class grupoter
    {


        [PrimaryKey, MaxLength(8)]
        public string codigo { get; set; }

        [MaxLength(50), NotNull]
        public string nombre { get; set; }


        [Ignore]
        public string sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
        public grupoter()
        {
        }
    }
}
