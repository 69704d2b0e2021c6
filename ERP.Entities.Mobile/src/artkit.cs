/*
 * Maps one artkit row for sqlite-net, storing a cantidad of one articuloID under a kitID. The
 * private fields back the properties and start at zero or null.
 */
using System.Data.Common;
namespace ERP.Entities.Mobile;
public class artkit
{
    private int id_ = 0;
    private string kitID_;
    private string articuloID_;
    private decimal cantidad_ = 0;
    private string descripcion_;
    private int? presentacionID_;



    /// <summary>
    /// No AutoIncrement is declared, so the caller sets id, and rows left at the default 0 collide
    /// on the key.
    /// </summary>
    [SQLite.PrimaryKey]
    public int id
    {
        get => id_;
        set => id_ = value;
    }

    /// <summary>
    /// kitID allows 15 characters, while articuloID allows 35, the same limit as articulo.codigo.
    /// </summary>
    [SQLite.MaxLength(15), SQLite.NotNull]
    public string kitID
    {
        get => kitID_;
        set => kitID_ = value;
    }

    [SQLite.MaxLength(35), SQLite.NotNull]
    public string articuloID
    {
        get => articuloID_;
        set => articuloID_ = value;
    }

    [SQLite.NotNull]
    public decimal cantidad
    {
        get => cantidad_;
        set => cantidad_ = value;
    }

    [SQLite.MaxLength(4000)]
    public string descripcion
    {
        get => descripcion_;
        set => descripcion_ = value;
    }

    public int? presentacionID
    {
        get => presentacionID_;
        set => presentacionID_ = value;
    }

    [SQLite.Ignore]
    public int sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }
}
