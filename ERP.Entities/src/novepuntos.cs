/*
 * Holds a bindable record of an int puntos with a date, free text in observa, a string clienteID
 * and an empresaID, plus empresa and tercero references resolved on demand. Scalar setters store
 * their value, then raise OnPropertyChanged by name. Each navigation getter passes the cached
 * object's id and the matching foreign key to ShoudLoadNavigationProperty and calls
 * LazyLoader.Load only when that returns true.
 */
using Fennetix.Common.Core;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using ERP.Entities.Extensions;

namespace ERP.Entities;

public class novepuntos : BindableBase
{
    private int _id;
    private string _clienteID;
    private DateTime? _fecha;
    private int _puntos;
    private string _observa;
    private int _empresaID;
    private empresa _empresa;
    private tercero _tercero;

    public novepuntos()
    {

    }
    public novepuntos(Action<object, string> lazyLoader): this()
    {
        LazyLoader = lazyLoader;
    }
    private Action<object, string> LazyLoader { get; set; }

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
    public string clienteID
    {
        get => _clienteID;
        set
        {
            _clienteID = value;
            OnPropertyChanged("clienteID");
        }
    }
    public DateTime? fecha
    {
        get => _fecha;
        set
        {
            _fecha = value;
            OnPropertyChanged("fecha");
        }
    }
    public int puntos
    {
        get => _puntos;
        set
        {
            // puntos is a non-nullable int: it defaults to 0, and nothing here rejects negative
            // values.
            _puntos = value;
            OnPropertyChanged("puntos");
        }
    }
    public string observa
    {
        get => _observa;
        set
        {
            _observa = value;
            OnPropertyChanged("observa");
        }
    }
    public int empresaID
    {
        get => _empresaID;
        set
        {
            _empresaID = value;
            OnPropertyChanged("empresaID");
        }
    }
    [JsonIgnore]
    public virtual empresa empresa
    {
        get => this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
        set => _empresa = value;
    }

    [JsonIgnore]
    [Required(AllowEmptyStrings = true)]
    [StringLength(10)]
    public virtual tercero tercero
    {
        // The tercero reference is checked against the string clienteID, so reassigning clienteID
        // changes what the next read compares with the cached id.
        get => this.ShoudLoadNavigationProperty(_tercero?.id, clienteID) ? LazyLoader.Load(this, ref _tercero) : _tercero;
        set => _tercero = value;
    }
}
