/*
 * Holds one employee record as change-notifying properties plus four related objects that are
 * loaded on demand. Each scalar setter stores the value in its backing field and then calls
 * OnPropertyChanged, so anything bound to the instance hears of each assignment. Each navigation
 * getter passes the key of the cached related object and the matching key property of this record
 * to ShoudLoadNavigationProperty. When that returns true, the getter calls LazyLoader.Load with a
 * ref to the backing field. The loading delegate exists only when the constructor that takes it is
 * used; the parameterless constructor leaves it unset.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
#nullable disable
namespace ERP.Entities;

/// <summary>
/// Inherits from BindableBase the OnPropertyChanged notification that every scalar setter calls.
/// </summary>
public class empleado : BindableBase
{
    /// <summary>
    /// Runs the parameterless constructor first, then keeps the delegate, which takes the entity
    /// and a string; the navigation getters rely on it whenever a related object has to be fetched.
    /// </summary>
    public empleado(System.Action<object, string> lazyLoader)
        : this()
    {
        LazyLoader = lazyLoader;
    }

    /// <summary>
    /// Private, so only the navigation getters below use it; it stays null when the instance is
    /// built with the parameterless constructor.
    /// </summary>
    private System.Action<object, string> LazyLoader { get; set; }

    private string _id;
    /// <summary>
    /// The tercero getter compares this value with the loaded tercero's id, so the same value links
    /// the employee to its tercero.
    /// </summary>
    public string id
    {
        get => _id;
        set
        {
            _id = value;
            // Raised on every assignment, even when the new value equals the old one, because no
            // comparison is made first; the same holds for every scalar setter in the class.
            OnPropertyChanged();
        }
    }

    private string _civil;
    public string civil
    {
        get => _civil;
        set
        {
            _civil = value;
            OnPropertyChanged();
        }
    }

    private string _sexo;
    public string sexo
    {
        get => _sexo;
        set
        {
            _sexo = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The key that the ciudadexpcedula getter compares with the loaded city's codigo.
    /// </summary>
    private string _expedicioncedulaID;
    public string expedicioncedulaID
    {
        get => _expedicioncedulaID;
        set
        {
            _expedicioncedulaID = value;
            OnPropertyChanged();
        }
    }

    private string _libretamilitar;
    public string libretamilitar
    {
        get => _libretamilitar;
        set
        {
            _libretamilitar = value;
            OnPropertyChanged();
        }
    }

    private string _distritomilitar;
    public string distritomilitar
    {
        get => _distritomilitar;
        set
        {
            _distritomilitar = value;
            OnPropertyChanged();
        }
    }

    private string _gradomilitar;
    public string gradomilitar
    {
        get => _gradomilitar;
        set
        {
            _gradomilitar = value;
            OnPropertyChanged();
        }
    }

    private string _pasadojudicial;
    public string pasadojudicial
    {
        get => _pasadojudicial;
        set
        {
            _pasadojudicial = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Nullable, so an unrecorded expiry date is null rather than DateTime.MinValue; the other
    /// DateTime? fields follow the same rule.
    /// </summary>
    private System.DateTime? _fechaven_pasadojudicial;
    public System.DateTime? fechaven_pasadojudicial
    {
        get => _fechaven_pasadojudicial;
        set
        {
            _fechaven_pasadojudicial = value;
            OnPropertyChanged();
        }
    }

    private int? _numerohijos;
    public int? numerohijos
    {
        get => _numerohijos;
        set
        {
            _numerohijos = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// A short limits the value to -32768..32767; for example, 175 fits, as does any realistic
    /// weight in pesokg.
    /// </summary>
    private short? _estaturacm;
    public short? estaturacm
    {
        get => _estaturacm;
        set
        {
            _estaturacm = value;
            OnPropertyChanged();
        }
    }

    private short? _pesokg;
    public short? pesokg
    {
        get => _pesokg;
        set
        {
            _pesokg = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The key that the ciudadnacimiento getter compares with the loaded city's codigo.
    /// </summary>
    private string _ciudadnacimientoID;
    public string ciudadnacimientoID
    {
        get => _ciudadnacimientoID;
        set
        {
            _ciudadnacimientoID = value;
            OnPropertyChanged();
        }
    }

    private string _tarjprofesional;
    public string tarjprofesional
    {
        get => _tarjprofesional;
        set
        {
            _tarjprofesional = value;
            OnPropertyChanged();
        }
    }

    private string _licenciaconduccion;
    public string licenciaconduccion
    {
        get => _licenciaconduccion;
        set
        {
            _licenciaconduccion = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// A nullable decimal, so an unrecorded amount stays null instead of reading as 0.
    /// </summary>
    private decimal? _asalarial;
    public decimal? asalarial
    {
        get => _asalarial;
        set
        {
            _asalarial = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Not nullable, so a new instance reads false here until set; the same applies to the other
    /// three bool flags.
    /// </summary>
    private bool _trabajaactualmente;
    public bool trabajaactualmente
    {
        get => _trabajaactualmente;
        set
        {
            _trabajaactualmente = value;
            OnPropertyChanged();
        }
    }

    private bool _usaanteojos;
    public bool usaanteojos
    {
        get => _usaanteojos;
        set
        {
            _usaanteojos = value;
            OnPropertyChanged();
        }
    }

    private bool _tienevehiculo;
    public bool tienevehiculo
    {
        get => _tienevehiculo;
        set
        {
            _tienevehiculo = value;
            OnPropertyChanged();
        }
    }

    private bool _trabajariaotraciudad;
    public bool trabajariaotraciudad
    {
        get => _trabajariaotraciudad;
        set
        {
            _trabajariaotraciudad = value;
            OnPropertyChanged();
        }
    }

    private string _tipocotizante;
    public string tipocotizante
    {
        get => _tipocotizante;
        set
        {
            _tipocotizante = value;
            OnPropertyChanged();
        }
    }

    private string _subtipocotizante;
    public string subtipocotizante
    {
        get => _subtipocotizante;
        set
        {
            _subtipocotizante = value;
            OnPropertyChanged();
        }
    }

    private string _tallacamisa;
    public string tallacamisa
    {
        get => _tallacamisa;
        set
        {
            _tallacamisa = value;
            OnPropertyChanged();
        }
    }

    private string _tallapantalon;
    public string tallapantalon
    {
        get => _tallapantalon;
        set
        {
            _tallapantalon = value;
            OnPropertyChanged();
        }
    }

    private string _tallacalzado;
    public string tallacalzado
    {
        get => _tallacalzado;
        set
        {
            _tallacalzado = value;
            OnPropertyChanged();
        }
    }

    private string _estrato;
    public string estrato
    {
        get => _estrato;
        set
        {
            _estrato = value;
            OnPropertyChanged();
        }
    }

    private string _nivelestudio;
    public string nivelestudio
    {
        get => _nivelestudio;
        set
        {
            _nivelestudio = value;
            OnPropertyChanged();
        }
    }

    private string _comuna;
    public string comuna
    {
        get => _comuna;
        set
        {
            _comuna = value;
            OnPropertyChanged();
        }
    }

    private string _cuentacesantias;
    public string cuentacesantias
    {
        get => _cuentacesantias;
        set
        {
            _cuentacesantias = value;
            OnPropertyChanged();
        }
    }

    private System.DateTime? _fnacimiento;
    public System.DateTime? fnacimiento
    {
        get => _fnacimiento;
        set
        {
            _fnacimiento = value;
            OnPropertyChanged();
        }
    }

    private string _liccondumoto;
    public string liccondumoto
    {
        get => _liccondumoto;
        set
        {
            _liccondumoto = value;
            OnPropertyChanged();
        }
    }

    private System.DateTime? _fvencelicmoto;
    public System.DateTime? fvencelicmoto
    {
        get => _fvencelicmoto;
        set
        {
            _fvencelicmoto = value;
            OnPropertyChanged();
        }
    }

    private System.DateTime? _fvenceliccarro;
    public System.DateTime? fvenceliccarro
    {
        get => _fvenceliccarro;
        set
        {
            _fvenceliccarro = value;
            OnPropertyChanged();
        }
    }

    private string _categliccarroID;
    public string categliccarroID
    {
        get => _categliccarroID;
        set
        {
            _categliccarroID = value;
            OnPropertyChanged();
        }
    }

    private string _categlicmotoID;
    public string categlicmotoID
    {
        get => _categlicmotoID;
        set
        {
            _categlicmotoID = value;
            OnPropertyChanged();
        }
    }

    private string _gruposangre;
    public string gruposangre
    {
        get => _gruposangre;
        set
        {
            _gruposangre = value;
            OnPropertyChanged();
        }
    }

    private string _factorrh;
    public string factorrh
    {
        get => _factorrh;
        set
        {
            _factorrh = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Not nullable, so it reads 0 until assigned, and the empresa getter compares that value with
    /// the loaded empresa's id.
    /// </summary>
    private int _empresaID;
    public int empresaID
    {
        get => _empresaID;
        set
        {
            _empresaID = value;
            OnPropertyChanged();
        }
    }

    private string _reteprocedaplica;
    public string reteprocedaplica
    {
        get => _reteprocedaplica;
        set
        {
            _reteprocedaplica = value;
            OnPropertyChanged();
        }
    }

    private ciudad _ciudadexpcedula;
    /// <summary>
    /// The getter passes the cached city's codigo (null when nothing is cached) and
    /// expedicioncedulaID to ShoudLoadNavigationProperty. On true, it returns the result of
    /// LazyLoader.Load, which gets a ref to _ciudadexpcedula; otherwise it returns the cached field
    /// unchanged.
    /// </summary>
    public virtual ciudad ciudadexpcedula
    {
        get => ShoudLoadNavigationProperty(_ciudadexpcedula?.codigo, expedicioncedulaID) ? LazyLoader.Load(this, ref _ciudadexpcedula) : _ciudadexpcedula;
        // Assigns the field directly, with no OnPropertyChanged call and no change to
        // expedicioncedulaID, so the object and its key can disagree until the next get passes
        // both to the check.
        set => _ciudadexpcedula = value;
    }

    private ciudad _ciudadnacimiento;
    public virtual ciudad ciudadnacimiento
    {
        // Works like ciudadexpcedula, but pairs the cached city's codigo with ciudadnacimientoID
        // and loads into _ciudadnacimiento.
        get => ShoudLoadNavigationProperty(_ciudadnacimiento?.codigo, ciudadnacimientoID) ? LazyLoader.Load(this, ref _ciudadnacimiento) : _ciudadnacimiento;
        // Setting the object leaves ciudadnacimientoID untouched and raises no change
        // notification.
        set => _ciudadnacimiento = value;
    }

    private empresa _empresa;
    public virtual empresa empresa
    {
        // Pairs the cached empresa's id with the int empresaID; when nothing is cached, the first
        // argument is null.
        get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
        // Like the other navigation setters, this leaves empresaID as it was and raises no
        // notification.
        set => _empresa = value;
    }

    private tercero _tercero;
    public virtual tercero tercero
    {
        // Uses the employee's own id as the key, so the employee and its tercero share one
        // identifier.
        get => ShoudLoadNavigationProperty(_tercero?.id, id) ? LazyLoader.Load(this, ref _tercero) : _tercero;
        // Assigning a tercero does not change id; the getter passes both values to the check on
        // the next read.
        set => _tercero = value;
    }

    /// <summary>
    /// Leaves LazyLoader unset, so this path supplies no delegate for the navigation getters to
    /// load with; the other constructor calls this one before it stores its delegate.
    /// </summary>
    public empleado()
    {
    }

}
