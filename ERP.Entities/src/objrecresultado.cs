/*
 * Holds one bindable row of the dbo.objrecresultado table. The row has nombreobjetivo and
 * nombrecumplido names, vrobjetivo, vrcumplido, vrpendiente and pcumplimiento amounts, a date, a
 * tipomedida, and links to an empresa and to a tercero through cobradorID. Setters store their
 * value, then raise OnPropertyChanged. None of them recomputes vrpendiente or pcumplimiento from
 * the other amounts, so the caller has to set all four consistently. Navigation getters call
 * LazyLoader.Load only when ShoudLoadNavigationProperty returns true for the cached id and the
 * foreign-key value.
 */
using Fennetix.Common.Core;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using ERP.Entities.Extensions;

namespace ERP.Entities;

/// <summary>
/// Names the table and the dbo schema explicitly, so the mapping doesn't depend on the class name
/// or on a default schema.
/// </summary>
[Table("objrecresultado", Schema = "dbo")]
public class objrecresultado : BindableBase
{
    private int _id;
    private int _empresaID;
    private string _cobradorID;
    private string _tipomedida;
    private DateTime _fecha;
    private string _nombreobjetivo;
    private string _nombrecumplido;
    private decimal _vrobjetivo;
    private decimal _vrcumplido;
    private decimal _vrpendiente;
    private decimal _pcumplimiento;
    private empresa _empresa;
    private tercero _tercero;

    public objrecresultado()
    {

    }
    public objrecresultado(Action<object, string> lazyLoader): this()
    {
        LazyLoader = lazyLoader;
    }
    private Action<object, string> LazyLoader { get; set; }

    /// <summary>
    /// [Key] marks id as the primary key. [Editable(false)] only informs DataAnnotations consumers;
    /// the setter remains public.
    /// </summary>
    [Key]
    [Editable(false)]
    public int id
    {
        get => _id;
        set
        {
            _id = value;
            OnPropertyChanged("id");
        }
    }
    [Editable(true)]
    public int empresaID
    {
        get => _empresaID;
        set
        {
            _empresaID = value;
            OnPropertyChanged("empresaID");
        }
    }
    /// <summary>
    /// With AllowEmptyStrings = false, DataAnnotations validation rejects null, "" and
    /// whitespace-only values such as "  ". This applies only when a validator runs; the setter
    /// itself accepts anything.
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string cobradorID
    {
        get => _cobradorID;
        set
        {
            _cobradorID = value;
            OnPropertyChanged("cobradorID");
        }
    }
    [Required(AllowEmptyStrings = false)]
    public string tipomedida
    {
        get => _tipomedida;
        set
        {
            _tipomedida = value;
            OnPropertyChanged("tipomedida");
        }
    }
    /// <summary>
    /// fecha is a non-nullable DateTime, so an unset value reads as DateTime.MinValue rather than
    /// null.
    /// </summary>
    public DateTime fecha
    {
        get => _fecha;
        set
        {
            _fecha = value;
            OnPropertyChanged("fecha");
        }
    }
    [Required(AllowEmptyStrings = false)]
    public string nombreobjetivo
    {
        get => _nombreobjetivo;
        set
        {
            _nombreobjetivo = value;
            OnPropertyChanged("nombreobjetivo");
        }
    }
    [Required(AllowEmptyStrings = false)]
    public string nombrecumplido
    {
        get => _nombrecumplido;
        set
        {
            _nombrecumplido = value;
            OnPropertyChanged("nombrecumplido");
        }
    }
    public decimal vrobjetivo
    {
        get => _vrobjetivo;
        set
        {
            _vrobjetivo = value;
            OnPropertyChanged("vrobjetivo");
        }
    }
    public decimal vrcumplido
    {
        get => _vrcumplido;
        set
        {
            _vrcumplido = value;
            OnPropertyChanged("vrcumplido");
        }
    }
    public decimal vrpendiente
    {
        get => _vrpendiente;
        set
        {
            _vrpendiente = value;
            OnPropertyChanged("vrpendiente");
        }
    }
    public decimal pcumplimiento
    {
        get => _pcumplimiento;
        set
        {
            _pcumplimiento = value;
            OnPropertyChanged("pcumplimiento");
        }
    }

    [JsonIgnore]
    public virtual empresa empresa 
    {
        get => this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
         set => _empresa = value;
    }

    /// <summary>
    /// [ForeignKey("cobradorID")] ties this reference to cobradorID. The getter also compares the
    /// cached _tercero?.id with cobradorID before deciding whether to load.
    /// </summary>
    [JsonIgnore]
    [ForeignKey("cobradorID")]
    public virtual tercero tercero 
    {
        get => this.ShoudLoadNavigationProperty(_tercero?.id, cobradorID) ? LazyLoader.Load(this, ref _tercero) : _tercero;
        set => _tercero = value;
    }
}
