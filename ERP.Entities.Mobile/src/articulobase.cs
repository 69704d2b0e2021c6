/*
 * Maps one articulobase row for sqlite-net, with a caller-supplied long id, an empresaID, and a
 * codigo that the unique index keeps distinct across the whole table. articulobasepadreID refers
 * to a row of the same table and may be NULL. The matching articulobasepadre object is not stored,
 * so other code must load it.
 */
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class articulobase
{

    private long id_ = 0;
    private int empresaID_ = 0;
    private long? articulobasepadreID_;
    private string codigo_;
    private int relacioninstanciatipo_ = 0;
    private int tipoproducto_ = 0;
    private string nombrebusqueda_;



    [SQLite.PrimaryKey]
    public long id
    {
        get => id_;
        set => id_ = value;
    }

    [SQLite.NotNull]
    public int empresaID
    {
        get => empresaID_;
        set => empresaID_ = value;
    }

    public long? articulobasepadreID
    {
        get => articulobasepadreID_;
        set => articulobasepadreID_ = value;
    }

    /// <summary>
    /// The unique index covers codigo alone, not empresaID, so two empresaID values cannot reuse
    /// one codigo, and a duplicate insert throws.
    /// </summary>
    [SQLite.MaxLength(20), SQLite.NotNull, SQLite.Unique(Name = "sqlite_autoindex_articulobase_1", Order = 0)]
    public string codigo
    {
        get => codigo_;
        set => codigo_ = value;
    }

    [SQLite.NotNull]
    public int relacioninstanciatipo
    {
        get => relacioninstanciatipo_;
        set => relacioninstanciatipo_ = value;
    }

    [SQLite.NotNull]
    public int tipoproducto
    {
        get => tipoproducto_;
        set => tipoproducto_ = value;
    }

    [SQLite.MaxLength(60), SQLite.NotNull]
    public string nombrebusqueda
    {
        get => nombrebusqueda_;
        set => nombrebusqueda_ = value;
    }

    [SQLite.Ignore]
    public articulobase articulobasepadre { get; set; }

    [SQLite.Ignore]
    public long? sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }
}
