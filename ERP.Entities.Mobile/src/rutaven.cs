/*
 * Maps one rutaven row for sqlite-net: a caller-supplied int id and a required nombre and
 * vendedorID. The sg_ properties stay in memory only.
 */
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class rutaven
{



    [SQLite.PrimaryKey]
    public int id { get; set; }

    [SQLite.MaxLength(100), SQLite.NotNull]
    public string nombre { get; set; }

    [SQLite.MaxLength(20), SQLite.NotNull]
    public string vendedorID { get; set; }

    [SQLite.Ignore]
    public int sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }
}
