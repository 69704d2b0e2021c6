/*
 * Maps one artspromo row for sqlite-net under a promocionID, with optional articuloID, grupoID,
 * lineaID, listprecioID, proveedorID, marcaID and bodegaID codes that may each be NULL. excluir
 * and cantidad are NOT NULL and start at false and 0. The remaining members are in-memory state
 * that is never stored.
 */
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class artspromo
{
    private int id_ = 0;
    private int promocionID_ = 0;
    private string articuloID_;
    private string grupoID_;
    private string lineaID_;
    private string listprecioID_;
    private string proveedorID_;
    private string marcaID_;
    private string bodegaID_;
    private bool excluir_ = false;
    private decimal cantidad_ = 0;


    [SQLite.PrimaryKey]
    public int id
    {
        get => id_;
        set => id_ = value;
    }

    [SQLite.NotNull]
    public int promocionID
    {
        get => promocionID_;
        set => promocionID_ = value;
    }

    [SQLite.MaxLength(35)]
    public string articuloID
    {
        get => articuloID_;
        set => articuloID_ = value;
    }

    [SQLite.MaxLength(8)]
    public string grupoID
    {
        get => grupoID_;
        set => grupoID_ = value;
    }

    [SQLite.MaxLength(7)]
    public string lineaID
    {
        get => lineaID_;
        set => lineaID_ = value;
    }

    [SQLite.MaxLength(6)]
    public string listprecioID
    {
        get => listprecioID_;
        set => listprecioID_ = value;
    }

    [SQLite.MaxLength(20)]
    public string proveedorID
    {
        get => proveedorID_;
        set => proveedorID_ = value;
    }

    [SQLite.MaxLength(8)]
    public string marcaID
    {
        get => marcaID_;
        set => marcaID_ = value;
    }

    [SQLite.MaxLength(6)]
    public string bodegaID
    {
        get => bodegaID_;
        set => bodegaID_ = value;
    }

    [SQLite.NotNull]
    public bool excluir
    {
        get => excluir_;
        set => excluir_ = value;
    }

    [SQLite.NotNull]
    public decimal cantidad
    {
        get => cantidad_;
        set => cantidad_ = value;
    }

    /// <summary>
    /// This is a plain long with no NotNull or Ignore, so it is mapped as a column and a new
    /// instance writes 0.
    /// </summary>
    public long articulobasevarianteID { get; set; }

    [SQLite.Ignore]
    public int sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }

    /// <summary>
    /// This is not a column. It stays null after a query until other code assigns the loaded
    /// promocion.
    /// </summary>
    [SQLite.Ignore]
    public promocion promocion { get; set; }

    [SQLite.Ignore]
    public grupo grupo { get; set; }



    /// <summary>
    /// These are public fields, not properties, so sqlite-net does not map them. Both start true on
    /// each new instance, including one just read from the table.
    /// </summary>
    public bool debeReconstruirTodosArts = true;

    public bool _TodosLosArts = true;
}
