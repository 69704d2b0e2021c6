/*
 * Maps one bodega row for sqlite-net, keyed by a caller-supplied codigo of up to 6 characters.
 * nombre is required, while the other strings and inventalmacenID may be NULL.
 */
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class bodega
{
    private string codigo_;
    private string nombre_;
    private string bodegapadre_;
    private string responsa_;
    private string dptoID_;



    [SQLite.PrimaryKey, SQLite.MaxLength(6)]
    public string codigo
    {
        get => codigo_;
        set => codigo_ = value;
    }

    [SQLite.MaxLength(40), SQLite.NotNull]
    public string nombre
    {
        get => nombre_;
        set => nombre_ = value;
    }

    /// <summary>
    /// This has the same declared length of 6 as codigo, so any codigo fits here. No foreign key is
    /// declared, so SQLite does not check that the value exists as a codigo.
    /// </summary>
    [SQLite.MaxLength(6)]
    public string bodegapadre
    {
        get => bodegapadre_;
        set => bodegapadre_ = value;
    }

    [SQLite.MaxLength(20)]
    public string responsa
    {
        get => responsa_;
        set => responsa_ = value;
    }

    [SQLite.MaxLength(5)]
    public string dptoID
    {
        get => dptoID_;
        set => dptoID_ = value;
    }

    public long? inventalmacenID { get; set; }

    [SQLite.Ignore]
    public string? sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }
}
