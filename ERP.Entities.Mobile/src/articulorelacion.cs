/*
 * Maps one articulorelacion row for sqlite-net: two articulo codes of up to 35 characters, joined
 * by an articulotiporelacionID under one empresaID. No foreign keys are declared, so SQLite does
 * not check that these ids exist.
 */
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class articulorelacion
{



    [SQLite.PrimaryKey]
    public long id { get; set; }

    [SQLite.NotNull]
    public int empresaID { get; set; }

    [SQLite.MaxLength(35), SQLite.NotNull]
    public string articulo1ID { get; set; }

    [SQLite.NotNull]
    public long articulotiporelacionID { get; set; }

    [SQLite.MaxLength(35), SQLite.NotNull]
    public string articulo2ID { get; set; }

    [SQLite.Ignore]
    public long? sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }
}
