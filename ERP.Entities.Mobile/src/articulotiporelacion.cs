/*
 * Maps one articulotiporelacion row for sqlite-net. nombre may be NULL, and the sg_ properties
 * stay in memory only.
 */
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class articulotiporelacion
{



    [SQLite.PrimaryKey]
    public long id { get; set; }

    [SQLite.NotNull]
    public int empresaID { get; set; }

    [SQLite.MaxLength(60)]
    public string nombre { get; set; }

    [SQLite.Ignore]
    public long? sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }
}
