/*
 * Maps one arttamano row for sqlite-net, with a caller-supplied long id.
 */
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class arttamano
{

    private long id_ = 0;
    private int empresaID_ = 0;
    private string nombre_;



    [SQLite.PrimaryKey]
    public long id
    {
        get => id_;
        set => id_ = value;
    }

    /// <summary>
    /// This shares its index name with nombre, so the two form one unique index on (nombre,
    /// empresaID). For example, nombre "S" may appear under empresaID 1 and 2 but not twice under
    /// 1.
    /// </summary>
    [SQLite.NotNull, SQLite.Unique(Name = "sqlite_autoindex_arttamano_1", Order = 1)]
    public int empresaID
    {
        get => empresaID_;
        set => empresaID_ = value;
    }

    [SQLite.MaxLength(10), SQLite.NotNull, SQLite.Unique(Name = "sqlite_autoindex_arttamano_1", Order = 0)]
    public string nombre
    {
        get => nombre_;
        set => nombre_ = value;
    }

    [SQLite.Ignore]
    public long? sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }
}
