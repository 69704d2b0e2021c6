/*
 * Maps one grupopromo row for sqlite-net: a caller-supplied int id, a required nombre of up to 100
 * characters, and an activo flag that starts false, so a new row is stored with activo false
 * unless it is set.
 */
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class grupopromo
{
    private int id_ = 0;
    private string nombre_;
    private bool activo_ = false;



    [SQLite.PrimaryKey]
    public int id
    {
        get => id_;
        set => id_ = value;
    }

    [SQLite.MaxLength(100), SQLite.NotNull]
    public string nombre
    {
        get => nombre_;
        set => nombre_ = value;
    }

    [SQLite.NotNull]
    public bool activo
    {
        get => activo_;
        set => activo_ = value;
    }

    [SQLite.Ignore]
    public int sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }
}
