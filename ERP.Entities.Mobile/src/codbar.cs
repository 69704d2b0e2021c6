/*
 * Maps one codbar row for sqlite-net, tying a codbarra string to an articuloID, an optional
 * presentacionID and a cantidad under an empresaID.
 */
using System.Data.Common;
namespace ERP.Entities.Mobile;
public class codbar
{
    private int id_ = 0;
    private string articuloID_;
    private int? presentacionid_;
    private string codbarra_;
    private decimal cantidad_ = 0;




    [SQLite.PrimaryKey]
    public int id
    {
        get => id_;
        set => id_ = value;
    }

    [SQLite.NotNull]
    public int empresaID { get; set; }

    [SQLite.MaxLength(35), SQLite.NotNull, SQLite.Indexed(Name = "IX_codbar_articuloID", Order = 0)]
    public string articuloID
    {
        get => articuloID_;
        set => articuloID_ = value;
    }

    public int? presentacionID
    {
        get => presentacionid_;
        set => presentacionid_ = value;
    }

    /// <summary>
    /// Neither index is unique, so one codbarra can appear on several rows and a search by it may
    /// return more than one articuloID.
    /// </summary>
    [SQLite.MaxLength(22), SQLite.NotNull, SQLite.Indexed(Name = "IX_codbar_codbarra", Order = 0)]
    public string codbarra
    {
        get => codbarra_;
        set => codbarra_ = value;
    }

    [SQLite.NotNull]
    public decimal cantidad
    {
        get => cantidad_;
        set => cantidad_ = value;
    }
}
