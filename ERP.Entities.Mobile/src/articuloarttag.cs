/*
 * Maps one articuloarttag row for sqlite-net, pairing an articuloID string with an int arttagID
 * under an empresaID. The two sg_ properties live only in memory and are never stored.
 */
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class articuloarttag
{



    [SQLite.PrimaryKey]
    public int id { get; set; }

    [SQLite.NotNull]
    public int empresaID { get; set; }

    [SQLite.MaxLength(35), SQLite.NotNull]
    public string articuloID { get; set; }

    [SQLite.NotNull]
    public int arttagID { get; set; }

    [SQLite.Ignore]
    public int sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }
}
