/*
 * Maps one row of the articulo table for the sqlite-net library. Each read-write property becomes
 * a column, and its attributes set the primary key, the NOT NULL checks, the indexes and the
 * declared lengths. Properties marked Ignore are not stored: they hold in-memory values and linked
 * objects that sqlite-net never fills, so after a query they stay null until other code assigns
 * them. The private fields only back the properties. Their false and zero starting values are what
 * a new instance writes to the NOT NULL columns.
 */
using System.Data.Common;
namespace ERP.Entities.Mobile;
public class articulo
{
    private string codigo_;
    private string tipo_;
    private string codigo2_;
    private string refprovee_;
    private bool inactivo_ = false;
    private string detalle_;
    private string nombrepres_;
    private string lineaID_;
    private string marcaID_;
    private string ccostoID_;
    private string tarivaID_;
    private string grupoID_;
    private decimal impoconsumo_ = 0;
    private string anexo_;
    private decimal peso_ = 0;
    private string color_;
    private bool cantpeso_ = false;
    private decimal factorpeso_ = 0;
    private bool facturarconpreciokit_ = false;
    private string tareterentaID_;
    private int? grupoimptoID_;
    private decimal vrunitibua_ = 0;
    private string grupoctasID_;




    /// <summary>
    /// codigo is the key and has no AutoIncrement, so the caller supplies it, and a second insert
    /// with the same codigo fails with a constraint error. The 35 only goes into the column type,
    /// because SQLite does not enforce declared lengths.
    /// </summary>
    [SQLite.PrimaryKey, SQLite.MaxLength(35)]
    public string codigo
    {
        get => codigo_;
        set => codigo_ = value;
    }

    /// <summary>
    /// This column is NOT NULL but the string has no starting value, so tipo must be set before
    /// insert or the null breaks the constraint.
    /// </summary>
    [SQLite.MaxLength(1), SQLite.NotNull]
    public string tipo
    {
        get => tipo_;
        set => tipo_ = value;
    }

    /// <summary>
    /// The index is plain, not unique, so several articulo rows may share one codigo2 and a lookup
    /// by it can return more than one row.
    /// </summary>
    [SQLite.MaxLength(22), SQLite.Indexed(Name = "IX_codigo2_articulo", Order = 0)]
    public string codigo2
    {
        get => codigo2_;
        set => codigo2_ = value;
    }

    [SQLite.MaxLength(15)]
    public string refprovee
    {
        get => refprovee_;
        set => refprovee_ = value;
    }

    [SQLite.NotNull]
    public bool inactivo
    {
        get => inactivo_;
        set => inactivo_ = value;
    }

    /// <summary>
    /// detalle must also have a value before insert, and its index serves lookups by this text.
    /// </summary>
    [SQLite.MaxLength(300), SQLite.NotNull, SQLite.Indexed(Name = "IX_detalle_articulo", Order = 0)]
    public string detalle
    {
        get => detalle_;
        set => detalle_ = value;
    }

    [SQLite.MaxLength(60)]
    public string nombrepres
    {
        get => nombrepres_;
        set => nombrepres_ = value;
    }

    [SQLite.MaxLength(7)]
    public string lineaID
    {
        get => lineaID_;
        set => lineaID_ = value;
    }

    [SQLite.MaxLength(8)]
    public string marcaID
    {
        get => marcaID_;
        set => marcaID_ = value;
    }

    [SQLite.MaxLength(6)]
    public string ccostoID
    {
        get => ccostoID_;
        set => ccostoID_ = value;
    }

    [SQLite.MaxLength(3)]
    public string tarivaID
    {
        get => tarivaID_;
        set => tarivaID_ = value;
    }

    [SQLite.MaxLength(8)]
    public string grupoID
    {
        get => grupoID_;
        set => grupoID_ = value;
    }

    [SQLite.NotNull]
    public decimal impoconsumo
    {
        get => impoconsumo_;
        set => impoconsumo_ = value;
    }

    [SQLite.MaxLength(4000)]
    public string anexo
    {
        get => anexo_;
        set => anexo_ = value;
    }

    [SQLite.NotNull]
    public decimal peso
    {
        get => peso_;
        set => peso_ = value;
    }

    [SQLite.MaxLength(15)]
    public string color
    {
        get => color_;
        set => color_ = value;
    }

    [SQLite.NotNull]
    public bool cantpeso
    {
        get => cantpeso_;
        set => cantpeso_ = value;
    }

    [SQLite.NotNull]
    public decimal factorpeso
    {
        get => factorpeso_;
        set => factorpeso_ = value;
    }

    /// <summary>
    /// There is no NotNull here, so the column may hold NULL. sqlite-net does not load the
    /// articulobase property below from this id.
    /// </summary>
    public long? articulobaseID { get; set; }

    [SQLite.NotNull]
    public bool facturarconpreciokit
    {
        get => facturarconpreciokit_;
        set => facturarconpreciokit_ = value;
    }

    public int entidadderivada { get; set; }

    [SQLite.MaxLength(3)]
    public string tareterentaID
    {
        get => tareterentaID_;
        set => tareterentaID_ = value;
    }

    /// <summary>
    /// The C# type allows null but the column is NOT NULL, so an insert with this value left null
    /// fails.
    /// </summary>
    [SQLite.NotNull]
    public int? grupoimptoID
    {
        get => grupoimptoID_;
        set => grupoimptoID_ = value;
    }

    [SQLite.NotNull]
    public decimal vrunitibua
    {
        get => vrunitibua_;
        set => vrunitibua_ = value;
    }

    [SQLite.MaxLength(6)]
    public string grupoctasID
    {
        get => grupoctasID_;
        set => grupoctasID_ = value;
    }

    [SQLite.Ignore]
    public string? sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }

    /// <summary>
    /// This is not a column. sqlite-net leaves the object null after a query, so code that reads it
    /// must load and assign it first.
    /// </summary>
    [SQLite.Ignore]
    public tariva tariva { get; set; }

    [SQLite.Ignore]
    public tarete tarete { get; set; }

    [SQLite.Ignore]
    public grupo grupo { get; set; }

    [SQLite.Ignore]
    public articulobase articulobase { get; set; }
}
