/*
 * Holds one wide, flat row of document fields: identifiers such as tipo, numero and numexterno,
 * tercero, bodega, cuenta and ccosto IDs, dates, amounts, payment and cheque values, article and
 * cantidad fields, debito and credito, and tax codes with their values. Every property simply
 * stores its value and raises a BindableBase change notification, so no field is calculated,
 * validated or checked against another. The only related entity is empresa, read through the
 * conditional lazy-load getter keyed by empresaID, and every other link is a bare ID value.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities;

public class tmpfacturas : BindableBase
{
    public tmpfacturas(Action<object, string> lazyLoader) : this()
    {
        LazyLoader = lazyLoader;
    }

    /// <summary>
    /// Permite la carga en caso de necesitar datos relacionados
    /// </summary>
    private Action<object, string> LazyLoader { get; set; }

    private int _id;
    public int id
    {
        get => _id;
        set
        {
            _id = value;
            OnPropertyChanged(nameof(id));
        }
    }

    private string _tipo;
    public string tipo
    {
        get => _tipo;
        set
        {
            _tipo = value;
            OnPropertyChanged(nameof(tipo));
        }
    }

    private string _numero;
    public string numero
    {
        get => _numero;
        set
        {
            _numero = value;
            OnPropertyChanged(nameof(numero));
        }
    }

    private string _numexterno;
    public string numexterno
    {
        get => _numexterno;
        set
        {
            _numexterno = value;
            OnPropertyChanged(nameof(numexterno));
        }
    }

    private string _terceroID1;
    public string terceroID1
    {
        get => _terceroID1;
        set
        {
            _terceroID1 = value;
            OnPropertyChanged(nameof(terceroID1));
        }
    }

    private string _bancoID;
    public string bancoID
    {
        get => _bancoID;
        set
        {
            _bancoID = value;
            OnPropertyChanged(nameof(bancoID));
        }
    }

    private DateTime? _fecha;
    /// <summary>
    /// fecha, fecheque and fechaven are nullable DateTime, so an unset date is null rather than
    /// DateTime.MinValue, and they differ from the string dates in tmpcartera, which must be parsed
    /// to compare with them.
    /// </summary>
    public DateTime? fecha
    {
        get => _fecha;
        set
        {
            _fecha = value;
            OnPropertyChanged(nameof(fecha));
        }
    }

    private string _vendedorID;
    public string vendedorID
    {
        get => _vendedorID;
        set
        {
            _vendedorID = value;
            OnPropertyChanged(nameof(vendedorID));
        }
    }

    private double? _vrsubtotal;
    /// <summary>
    /// vrsubtotal, vriva, vrcosto and vrtotal are double?, while vrcheque, vrfpago, debito,
    /// credito, base, vrretef, vrunit, piva and vrretecree are decimal?, so moving a value between
    /// the two groups needs an explicit cast, and none of the totals is derived from the others
    /// here.
    /// </summary>
    public double? vrsubtotal
    {
        get => _vrsubtotal;
        set
        {
            _vrsubtotal = value;
            OnPropertyChanged(nameof(vrsubtotal));
        }
    }

    private double? _vriva;
    public double? vriva
    {
        get => _vriva;
        set
        {
            _vriva = value;
            OnPropertyChanged(nameof(vriva));
        }
    }

    private double? _vrcosto;
    public double? vrcosto
    {
        get => _vrcosto;
        set
        {
            _vrcosto = value;
            OnPropertyChanged(nameof(vrcosto));
        }
    }

    private double? _vrtotal;
    public double? vrtotal
    {
        get => _vrtotal;
        set
        {
            _vrtotal = value;
            OnPropertyChanged(nameof(vrtotal));
        }
    }

    private string _observac;
    public string observac
    {
        get => _observac;
        set
        {
            _observac = value;
            OnPropertyChanged(nameof(observac));
        }
    }

    private bool? _anulado;
    /// <summary>
    /// A nullable bool has three states, true, false and null for not set, so checks should compare
    /// explicitly, for example anulado == true.
    /// </summary>
    public bool? anulado
    {
        get => _anulado;
        set
        {
            _anulado = value;
            OnPropertyChanged(nameof(anulado));
        }
    }

    private string _fpago;
    public string fpago
    {
        get => _fpago;
        set
        {
            _fpago = value;
            OnPropertyChanged(nameof(fpago));
        }
    }

    private string _nchequeautoriza;
    public string nchequeautoriza
    {
        get => _nchequeautoriza;
        set
        {
            _nchequeautoriza = value;
            OnPropertyChanged(nameof(nchequeautoriza));
        }
    }

    private int? _cuotas;
    /// <summary>
    /// Nullable count; the class does not require it to be positive or tie it to fpago.
    /// </summary>
    public int? cuotas
    {
        get => _cuotas;
        set
        {
            _cuotas = value;
            OnPropertyChanged(nameof(cuotas));
        }
    }

    private int? _areadatosID;
    /// <summary>
    /// areadatosID, adorigenID and addestinoID are nullable ints, so an unset link is null, whereas
    /// empresaID is a plain int that reads 0 until assigned.
    /// </summary>
    public int? areadatosID
    {
        get => _areadatosID;
        set
        {
            _areadatosID = value;
            OnPropertyChanged(nameof(areadatosID));
        }
    }

    private int? _adorigenID;
    public int? adorigenID
    {
        get => _adorigenID;
        set
        {
            _adorigenID = value;
            OnPropertyChanged(nameof(adorigenID));
        }
    }

    private int? _addestinoID;
    public int? addestinoID
    {
        get => _addestinoID;
        set
        {
            _addestinoID = value;
            OnPropertyChanged(nameof(addestinoID));
        }
    }

    private DateTime? _fecheque;
    public DateTime? fecheque
    {
        get => _fecheque;
        set
        {
            _fecheque = value;
            OnPropertyChanged(nameof(fecheque));
        }
    }

    private string _articulo;
    public string articulo
    {
        get => _articulo;
        set
        {
            _articulo = value;
            OnPropertyChanged(nameof(articulo));
        }
    }

    private double? _cantidad;
    /// <summary>
    /// cantidad and vrprecio are double? like the totals, while vrunit below is decimal?, so any
    /// arithmetic that combines cantidad with vrunit must convert one side first.
    /// </summary>
    public double? cantidad
    {
        get => _cantidad;
        set
        {
            _cantidad = value;
            OnPropertyChanged(nameof(cantidad));
        }
    }

    private string _bodegaID;
    public string bodegaID
    {
        get => _bodegaID;
        set
        {
            _bodegaID = value;
            OnPropertyChanged(nameof(bodegaID));
        }
    }

    private double? _vrprecio;
    public double? vrprecio
    {
        get => _vrprecio;
        set
        {
            _vrprecio = value;
            OnPropertyChanged(nameof(vrprecio));
        }
    }

    private string _presentacion;
    public string presentacion
    {
        get => _presentacion;
        set
        {
            _presentacion = value;
            OnPropertyChanged(nameof(presentacion));
        }
    }

    private string _articuloID;
    /// <summary>
    /// articuloID is stored beside the articulo text field; the two are set independently, and
    /// nothing keeps them consistent.
    /// </summary>
    public string articuloID
    {
        get => _articuloID;
        set
        {
            _articuloID = value;
            OnPropertyChanged(nameof(articuloID));
        }
    }

    private string _archivo;
    public string archivo
    {
        get => _archivo;
        set
        {
            _archivo = value;
            OnPropertyChanged(nameof(archivo));
        }
    }

    private string _nombrefactura;
    public string nombrefactura
    {
        get => _nombrefactura;
        set
        {
            _nombrefactura = value;
            OnPropertyChanged(nameof(nombrefactura));
        }
    }

    private decimal? _vrcheque;
    public decimal? vrcheque
    {
        get => _vrcheque;
        set
        {
            _vrcheque = value;
            OnPropertyChanged(nameof(vrcheque));
        }
    }

    private decimal? _vrfpago;
    public decimal? vrfpago
    {
        get => _vrfpago;
        set
        {
            _vrfpago = value;
            OnPropertyChanged(nameof(vrfpago));
        }
    }

    private DateTime? _fechaven;
    public DateTime? fechaven
    {
        get => _fechaven;
        set
        {
            _fechaven = value;
            OnPropertyChanged(nameof(fechaven));
        }
    }

    private string _hoja;
    public string hoja
    {
        get => _hoja;
        set
        {
            _hoja = value;
            OnPropertyChanged(nameof(hoja));
        }
    }

    private decimal? _debito;
    /// <summary>
    /// debito and credito are separate nullable decimals; the class does not require one of them to
    /// be null or the pair to balance.
    /// </summary>
    public decimal? debito
    {
        get => _debito;
        set
        {
            _debito = value;
            OnPropertyChanged(nameof(debito));
        }
    }

    private decimal? _credito;
    public decimal? credito
    {
        get => _credito;
        set
        {
            _credito = value;
            OnPropertyChanged(nameof(credito));
        }
    }

    private string _cuentaID;
    public string cuentaID
    {
        get => _cuentaID;
        set
        {
            _cuentaID = value;
            OnPropertyChanged(nameof(cuentaID));
        }
    }

    private decimal? _base;
    public decimal? @base { get => _base; set { _base = value; OnPropertyChanged(nameof(@base)); } }

    private string _bodega2ID;
    /// <summary>
    /// A second bodega ID held beside bodegaID; both are plain strings with no navigation.
    /// </summary>
    public string bodega2ID
    {
        get => _bodega2ID;
        set
        {
            _bodega2ID = value;
            OnPropertyChanged(nameof(bodega2ID));
        }
    }

    private string _ccostoID;
    public string ccostoID
    {
        get => _ccostoID;
        set
        {
            _ccostoID = value;
            OnPropertyChanged(nameof(ccostoID));
        }
    }

    private int _empresaID;
    /// <summary>
    /// Non-nullable, so a row built without setting it has empresaID 0, and that is the value the
    /// empresa getter passes to ShoudLoadNavigationProperty.
    /// </summary>
    public int empresaID
    {
        get => _empresaID;
        set
        {
            _empresaID = value;
            OnPropertyChanged(nameof(empresaID));
        }
    }

    private string _tareteID;
    public string tareteID
    {
        get => _tareteID;
        set
        {
            _tareteID = value;
            OnPropertyChanged(nameof(tareteID));
        }
    }

    private decimal? _vrretef;
    public decimal? vrretef
    {
        get => _vrretef;
        set
        {
            _vrretef = value;
            OnPropertyChanged(nameof(vrretef));
        }
    }

    private decimal? _vrunit;
    public decimal? vrunit
    {
        get => _vrunit;
        set
        {
            _vrunit = value;
            OnPropertyChanged(nameof(vrunit));
        }
    }

    private string _tarivaID;
    public string tarivaID
    {
        get => _tarivaID;
        set
        {
            _tarivaID = value;
            OnPropertyChanged(nameof(tarivaID));
        }
    }

    private decimal? _piva;
    /// <summary>
    /// piva is stored as given beside tarivaID and vriva; the class does not compute vriva from it,
    /// so a piva of 19 and a vriva of 0 can coexist.
    /// </summary>
    public decimal? piva
    {
        get => _piva;
        set
        {
            _piva = value;
            OnPropertyChanged(nameof(piva));
        }
    }

    private string _taretecreeID;
    public string taretecreeID
    {
        get => _taretecreeID;
        set
        {
            _taretecreeID = value;
            OnPropertyChanged(nameof(taretecreeID));
        }
    }

    private decimal? _vrretecree;
    public decimal? vrretecree
    {
        get => _vrretecree;
        set
        {
            _vrretecree = value;
            OnPropertyChanged(nameof(vrretecree));
        }
    }

    private int? _docrelaID;
    /// <summary>
    /// A nullable int with no navigation property behind it, so this class never loads anything
    /// from it.
    /// </summary>
    public int? docrelaID
    {
        get => _docrelaID;
        set
        {
            _docrelaID = value;
            OnPropertyChanged(nameof(docrelaID));
        }
    }

    private string _devolcausalID;
    public string devolcausalID
    {
        get => _devolcausalID;
        set
        {
            _devolcausalID = value;
            OnPropertyChanged(nameof(devolcausalID));
        }
    }

    private empresa _empresa;
    public virtual empresa empresa
    {
        // Returns the cached empresa when ShoudLoadNavigationProperty, given the cached id (or
        // null) and empresaID, returns false; otherwise it reads through LazyLoader.Load, passing
        // the field by reference.
        get => !ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? _empresa : LazyLoader.Load(this, ref _empresa, nameof(empresa));
        set => _empresa = value;
    }

    public tmpfacturas()
    {
    }
}
