/*
 * Maps one condicionpromo row for sqlite-net under a promocionID, stored as NOT NULL flags,
 * amounts and counters plus optional string codes. The backing fields start at false, 0 or null. A
 * new instance therefore writes false and zero to every NOT NULL flag and number, and NULL for
 * each string code left unset. promocion and articulo are in-memory links that sqlite-net leaves
 * null after a query, so other code has to assign them before they are read.
 */
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class condicionpromo
{
    private int id_ = 0;
    private int promocionID_ = 0;
    private bool empleados_ = false;
    private bool tarjetahabientes_ = false;
    private bool cumpleanoscli_ = false;
    private string clienteID_;
    private string vendedorID_;
    private string grupoterID_;
    private string fpagoID_;
    private string tipodocID_;
    private decimal vrveneficio_ = 0;
    private string tipodocgrupoID_;
    private bool excluir_ = false;
    private string ciudadID_;
    private bool soloartspromo_ = false;
    private bool montomayoi_ = false;
    private decimal montocant_ = 0;
    private decimal montovalor_ = 0;
    private string articuloID_;
    private bool exigirtodos_ = false;
    private int limitecada_ = 0;
    private int orden_ = 0;
    private int limitecadainf_ = 0;
    private bool paraembalaje_ = false;
    private int antiguedadcli_ = 0;
    private string dptoID_;
    private bool bonificarespeciecomodto_ = false;
    private bool bonificararticulousado_ = false;
    private bool descuentoabsoluto_ = false;



    /// <summary>
    /// id has no AutoIncrement, so the caller supplies it, and two new rows left at 0 would collide
    /// on the key.
    /// </summary>
    [SQLite.PrimaryKey]
    public int id
    {
        get => id_;
        set => id_ = value;
    }

    /// <summary>
    /// No foreign key is declared, so SQLite accepts any number here, including the default 0 when
    /// it is never set.
    /// </summary>
    [SQLite.NotNull]
    public int promocionID
    {
        get => promocionID_;
        set => promocionID_ = value;
    }

    [SQLite.NotNull]
    public bool empleados
    {
        get => empleados_;
        set => empleados_ = value;
    }

    [SQLite.NotNull]
    public bool tarjetahabientes
    {
        get => tarjetahabientes_;
        set => tarjetahabientes_ = value;
    }

    [SQLite.NotNull]
    public bool cumpleanoscli
    {
        get => cumpleanoscli_;
        set => cumpleanoscli_ = value;
    }

    /// <summary>
    /// The string codes carry no NotNull, so each may be NULL. Their declared lengths only go into
    /// the column types, and SQLite does not enforce them, so longer text is stored as given.
    /// </summary>
    [SQLite.MaxLength(20)]
    public string clienteID
    {
        get => clienteID_;
        set => clienteID_ = value;
    }

    [SQLite.MaxLength(20)]
    public string vendedorID
    {
        get => vendedorID_;
        set => vendedorID_ = value;
    }

    [SQLite.MaxLength(8)]
    public string grupoterID
    {
        get => grupoterID_;
        set => grupoterID_ = value;
    }

    [SQLite.MaxLength(3)]
    public string fpagoID
    {
        get => fpagoID_;
        set => fpagoID_ = value;
    }

    [SQLite.MaxLength(4)]
    public string tipodocID
    {
        get => tipodocID_;
        set => tipodocID_ = value;
    }

    /// <summary>
    /// The decimal amounts start at 0, and as NOT NULL value types they always have a value to
    /// store.
    /// </summary>
    [SQLite.NotNull]
    public decimal vrveneficio
    {
        get => vrveneficio_;
        set => vrveneficio_ = value;
    }

    [SQLite.MaxLength(6)]
    public string tipodocgrupoID
    {
        get => tipodocgrupoID_;
        set => tipodocgrupoID_ = value;
    }

    [SQLite.NotNull]
    public bool excluir
    {
        get => excluir_;
        set => excluir_ = value;
    }

    [SQLite.MaxLength(8)]
    public string ciudadID
    {
        get => ciudadID_;
        set => ciudadID_ = value;
    }

    [SQLite.NotNull]
    public bool soloartspromo
    {
        get => soloartspromo_;
        set => soloartspromo_ = value;
    }

    [SQLite.NotNull]
    public bool montomayoi
    {
        get => montomayoi_;
        set => montomayoi_ = value;
    }

    [SQLite.NotNull]
    public decimal montocant
    {
        get => montocant_;
        set => montocant_ = value;
    }

    [SQLite.NotNull]
    public decimal montovalor
    {
        get => montovalor_;
        set => montovalor_ = value;
    }

    /// <summary>
    /// This has the same 35-character limit as articulo.codigo. The articulo property below is not
    /// filled from this code by sqlite-net.
    /// </summary>
    [SQLite.MaxLength(35)]
    public string articuloID
    {
        get => articuloID_;
        set => articuloID_ = value;
    }

    [SQLite.NotNull]
    public bool exigirtodos
    {
        get => exigirtodos_;
        set => exigirtodos_ = value;
    }

    /// <summary>
    /// These are plain int counters. They are NOT NULL and start at 0, which is what an unset
    /// counter stores.
    /// </summary>
    [SQLite.NotNull]
    public int limitecada
    {
        get => limitecada_;
        set => limitecada_ = value;
    }

    [SQLite.NotNull]
    public int orden
    {
        get => orden_;
        set => orden_ = value;
    }

    [SQLite.NotNull]
    public int limitecadainf
    {
        get => limitecadainf_;
        set => limitecadainf_ = value;
    }

    [SQLite.NotNull]
    public bool paraembalaje
    {
        get => paraembalaje_;
        set => paraembalaje_ = value;
    }

    [SQLite.NotNull]
    public int antiguedadcli
    {
        get => antiguedadcli_;
        set => antiguedadcli_ = value;
    }

    [SQLite.MaxLength(5)]
    public string dptoID
    {
        get => dptoID_;
        set => dptoID_ = value;
    }

    [SQLite.NotNull]
    public bool bonificarespeciecomodto
    {
        get => bonificarespeciecomodto_;
        set => bonificarespeciecomodto_ = value;
    }

    [SQLite.NotNull]
    public bool bonificararticulousado
    {
        get => bonificararticulousado_;
        set => bonificararticulousado_ = value;
    }

    [SQLite.NotNull]
    public bool descuentoabsoluto
    {
        get => descuentoabsoluto_;
        set => descuentoabsoluto_ = value;
    }

    /// <summary>
    /// This is an auto-property with an explicit false initializer, and it maps to a NOT NULL
    /// column like the backed flags above.
    /// </summary>
    [SQLite.NotNull]
    public bool dtocomovalor { get; set; } = false;

    /// <summary>
    /// This is a plain long with no attributes, so it is mapped as a column and a new instance
    /// stores 0.
    /// </summary>
    public long articulobasevarianteID { get; set; }

    /// <summary>
    /// The Ignore properties are not columns, so the sg_ values live only in memory, and a row read
    /// back has them at their defaults.
    /// </summary>
    [SQLite.Ignore]
    public int sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }

    /// <summary>
    /// This stays null after a query, so other code must load the promocion and assign it.
    /// </summary>
    [SQLite.Ignore]
    public promocion promocion { get; set; }

    [SQLite.Ignore]
    public articulo articulo { get; set; }
}
