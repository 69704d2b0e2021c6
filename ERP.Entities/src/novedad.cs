/*
 * Holds one bindable record with an id, a tipo and numero, a contratoID, two concept codes
 * (conceptonominaID and conceptonominaID2) with matching amounts valor and valor2, dates, day and
 * hour counts, an empresaID, and a set of itnovedad children. Scalar setters write their backing
 * field and then raise OnPropertyChanged with the property name. The two conceptonomina getters
 * and the contrato and empresa getters pass the cached object's key and the matching foreign-key
 * property to ShoudLoadNavigationProperty. They call LazyLoader.Load only when that returns true;
 * itnovedades calls it on every read. Navigation setters only store the field and raise no
 * notification.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace ERP.Entities;

public class novedad : BindableBase
{
    private int _id;
    private string _tipo;
    private string _numero;
    private int _contratoID;
    private string _numexterno;
    private DateTime? _fecha;
    private DateTime? _fechafinal;
    /// <summary>
    /// dias, horas, valor and valor2 are non-nullable decimal, so an unset value reads as 0 and
    /// can't be told apart from an explicit 0.
    /// </summary>
    private decimal _dias;
    private decimal _horas;
    private string _conceptonominaID;
    private string _conceptonominaID2;
    private decimal _valor;
    private decimal _valor2;
    private int _empresaID;
    /// <summary>
    /// Backing field for the children; the constructor fills it with an empty HashSet, so a new
    /// instance starts with a non-null, empty collection.
    /// </summary>
    private System.Collections.Generic.ICollection<itnovedad> _itnovedades;
    private conceptonomina _conceptonomina_conceptonominaID;
    private conceptonomina _conceptonomina_conceptonominaID2;
    private contrato _contrato;
    private empresa _empresa;

    public novedad()
    {
        itnovedades = new System.Collections.Generic.HashSet<itnovedad>();
    }
    /// <summary>
    /// Chains to the parameterless constructor, so the empty HashSet already exists before the
    /// loader is stored.
    /// </summary>
    public novedad(Action<object, string> lazyLoader): this()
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
    public string tipo
    {
        get => _tipo;
        set
        {
            _tipo = value;
            OnPropertyChanged("tipo");
        }
    }
    public string numero
    {
        get => _numero;
        set
        {
            _numero = value;
            OnPropertyChanged("numero");
        }
    }
    /// <summary>
    /// Marked editable, whereas id is marked [Editable(false)]; the attribute affects only
    /// DataAnnotations-aware consumers, not the setter.
    /// </summary>
    [Editable(true)]
    public int contratoID
    {
        get => _contratoID;
        set
        {
            _contratoID = value;
            OnPropertyChanged("contratoID");
        }
    }
    public string numexterno
    {
        get => _numexterno;
        set
        {
            _numexterno = value;
            OnPropertyChanged("numexterno");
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
    public DateTime? fechafinal
    {
        get => _fechafinal;
        set
        {
            _fechafinal = value;
            OnPropertyChanged("fechafinal");
        }
    }
    public decimal dias
    {
        get => _dias;
        set
        {
            _dias = value;
            OnPropertyChanged("dias");
        }
    }
    public decimal horas
    {
        get => _horas;
        set
        {
            _horas = value;
            OnPropertyChanged("horas");
        }
    }
    public string conceptonominaID
    {
        get => _conceptonominaID;
        set
        {
            _conceptonominaID = value;
            OnPropertyChanged("conceptonominaID");
        }
    }
    public string conceptonominaID2
    {
        get => _conceptonominaID2;
        set
        {
            _conceptonominaID2 = value;
            OnPropertyChanged("conceptonominaID2");
        }
    }
    public decimal valor
    {
        get => _valor;
        set
        {
            _valor = value;
            OnPropertyChanged("valor");
        }
    }
    public decimal valor2
    {
        get => _valor2;
        set
        {
            _valor2 = value;
            OnPropertyChanged("valor2");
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

    /// <summary>
    /// [JsonIgnore] keeps System.Text.Json from reading or writing this property, so serializing a
    /// novedad never invokes the getter.
    /// </summary>
    [JsonIgnore]
    public virtual System.Collections.Generic.ICollection<itnovedad> itnovedades 
    {
        // Unlike the other navigation getters, there is no key check here: every read goes through
        // LazyLoader.Load, with the field passed by ref so the call can replace it.
        get => LazyLoader.Load(this, ref _itnovedades);
        set => _itnovedades = value;
    }

    [JsonIgnore]
    [Required(AllowEmptyStrings = true)]
    [StringLength(15)]
    public virtual conceptonomina conceptonomina_conceptonominaID 
    {
        // The ?. gives null when nothing is cached, and that null or codigo value is paired with
        // conceptonominaID to decide between loading and returning the cached object.
        get => this.ShoudLoadNavigationProperty(_conceptonomina_conceptonominaID?.codigo, conceptonominaID) ? LazyLoader.Load(this, ref _conceptonomina_conceptonominaID) : _conceptonomina_conceptonominaID;
        set => _conceptonomina_conceptonominaID = value;
    }
    [JsonIgnore]
    [Required(AllowEmptyStrings = true)]
    [StringLength(15)]
    public virtual conceptonomina conceptonomina_conceptonominaID2 
    {
        // Same check against conceptonominaID2. The two references use separate fields, so loading
        // one never fills the other.
        get => this.ShoudLoadNavigationProperty(_conceptonomina_conceptonominaID2?.codigo, conceptonominaID2) ? LazyLoader.Load(this, ref _conceptonomina_conceptonominaID2) : _conceptonomina_conceptonominaID2;
        set => _conceptonomina_conceptonominaID2 = value;
    }
    [JsonIgnore]
    public virtual contrato contrato
    {
        // _contrato?.id is compared with the int contratoID, and the result picks between
        // LazyLoader.Load and the cached _contrato.
        get => this.ShoudLoadNavigationProperty(_contrato?.id, contratoID) ? LazyLoader.Load(this, ref _contrato) : _contrato;
        set => _contrato = value;
    }

    [JsonIgnore]
    public virtual empresa empresa
    {
        get => this.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
        set
        {
            // Stores the reference only: empresaID is not changed and no notification is raised,
            // so the two can differ until one of them is reassigned.
            _empresa = value;
        }
    }
}
