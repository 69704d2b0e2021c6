/*
 * Maps one arttag row for sqlite-net: a caller-supplied int id, an empresaID and a required nombre
 * of up to 50 characters.
 */
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class arttag
{



    [SQLite.PrimaryKey]
    public int id { get; set; }

    [SQLite.NotNull]
    public int empresaID { get; set; }

    [SQLite.MaxLength(50), SQLite.NotNull]
    public string nombre { get; set; }

    [SQLite.Ignore]
    public int sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }
}
