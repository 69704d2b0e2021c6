/*
 * Holds a cantidad and a cantidadcumplida for a combination of promocion, vendedorID, article,
 * article variant and empresa. It also carries an activo flag, a fechahora timestamp, a
 * versionfila byte array and creation and update audit fields. Every setter stores the value and
 * raises OnPropertyChanged. Nothing here compares cantidadcumplida with cantidad or checks activo.
 * Each of the five navigations is guarded the same way: the getter hands
 * ShoudLoadNavigationProperty the cached entity's key, or null if nothing is cached, plus this
 * row's matching foreign key. It calls LazyLoader.Load only when that returns true.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities;

public class limitepromo : BindableBase
{
    public limitepromo(Action<object, string> lazyLoader) : this()
    {
        LazyLoader = lazyLoader;
    }

    private Action<object, string> LazyLoader { get; set; }

    private int _id;
    public int id
    {
        get { return _id; }
        set
        {
            _id = value;
            OnPropertyChanged(nameof(id));
        }
    }

    /// <summary>
    /// Nullable, so a row may exist with no promocion; the promocion getter then passes null as its
    /// key to the check.
    /// </summary>
    private int? _promocionID;
    public int? promocionID
    {
        get { return _promocionID; }
        set
        {
            _promocionID = value;
            OnPropertyChanged(nameof(promocionID));
        }
    }

    private string _vendedorID;
    public string vendedorID
    {
        get { return _vendedorID; }
        set
        {
            _vendedorID = value;
            OnPropertyChanged(nameof(vendedorID));
        }
    }

    /// <summary>
    /// Plain decimals with no range check, so negative or zero amounts are stored as given.
    /// </summary>
    private decimal _cantidad;
    public decimal cantidad
    {
        get { return _cantidad; }
        set
        {
            _cantidad = value;
            OnPropertyChanged(nameof(cantidad));
        }
    }

    private decimal _cantidadcumplida;
    public decimal cantidadcumplida
    {
        get { return _cantidadcumplida; }
        set
        {
            _cantidadcumplida = value;
            OnPropertyChanged(nameof(cantidadcumplida));
        }
    }

    private int _empresaID;
    public int empresaID
    {
        get { return _empresaID; }
        set
        {
            _empresaID = value;
            OnPropertyChanged(nameof(empresaID));
        }
    }

    private bool _activo;
    public bool activo
    {
        get { return _activo; }
        set
        {
            _activo = value;
            OnPropertyChanged(nameof(activo));
        }
    }

    private string _articuloID;
    public string articuloID
    {
        get { return _articuloID; }
        set
        {
            _articuloID = value;
            OnPropertyChanged(nameof(articuloID));
        }
    }

    private DateTime _fechahora;
    public DateTime fechahora
    {
        get { return _fechahora; }
        set
        {
            _fechahora = value;
            OnPropertyChanged(nameof(fechahora));
        }
    }

    private byte[] _versionfila;
    /// <summary>
    /// The setter keeps the array reference it is given, so changing bytes inside that array later
    /// raises no notification.
    /// </summary>
    public byte[] versionfila
    {
        get { return _versionfila; }
        set
        {
            _versionfila = value;
            OnPropertyChanged(nameof(versionfila));
        }
    }

    /// <summary>
    /// A long key, whereas the other foreign keys here are int, int? or string. It is compared with
    /// articulobase.id in the articulobase getter.
    /// </summary>
    private long _articulobasevarianteID;
    public long articulobasevarianteID
    {
        get { return _articulobasevarianteID; }
        set
        {
            _articulobasevarianteID = value;
            OnPropertyChanged(nameof(articulobasevarianteID));
        }
    }

    private string _creadopor;
    public string creadopor
    {
        get { return _creadopor; }
        set
        {
            _creadopor = value;
            OnPropertyChanged(nameof(creadopor));
        }
    }

    /// <summary>
    /// fcreo and fupdate are nullable, so a row can lack creation or update times. creadopor and
    /// modifipor are strings that may also be null.
    /// </summary>
    private DateTime? _fcreo;
    public DateTime? fcreo
    {
        get { return _fcreo; }
        set
        {
            _fcreo = value;
            OnPropertyChanged(nameof(fcreo));
        }
    }

    private string _modifipor;
    public string modifipor
    {
        get { return _modifipor; }
        set
        {
            _modifipor = value;
            OnPropertyChanged(nameof(modifipor));
        }
    }

    private DateTime? _fupdate;
    public DateTime? fupdate
    {
        get { return _fupdate; }
        set
        {
            _fupdate = value;
            OnPropertyChanged(nameof(fupdate));
        }
    }

    private articulo _articulo;
    public virtual articulo articulo
    {
        // Keyed on the article's codigo, a string, matched against articuloID.
        get => 
         base.ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) 
            ? LazyLoader.Load(this, ref _articulo) 
            : _articulo;
        set => _articulo = value;
    }

    private articulobase _articulobase;
    public virtual articulobase articulobase
    {
        get => 
         base.ShoudLoadNavigationProperty(_articulobase?.id, articulobasevarianteID) 
            ? LazyLoader.Load(this, ref _articulobase) 
            : _articulobase;
        set => _articulobase = value;
    }

    private empresa _empresa;
    public virtual empresa empresa
    {
        get => 
         base.ShoudLoadNavigationProperty(_empresa?.id, empresaID) 
            ? LazyLoader.Load(this, ref _empresa) 
            : _empresa;
        set => _empresa = value;
    }

    private promocion _promocion;
    public virtual promocion promocion
    {
        get => 
         base.ShoudLoadNavigationProperty(_promocion?.id, promocionID) 
            ? LazyLoader.Load(this, ref _promocion) 
            : _promocion;
        set => _promocion = value;
    }

    private tercero _tercero;
    public virtual tercero tercero
    {
        // The tercero navigation matches the cached tercero's id against the string vendedorID; no
        // property here is named after tercero.
        get => 
         base.ShoudLoadNavigationProperty(_tercero?.id, vendedorID) 
            ? LazyLoader.Load(this, ref _tercero) 
            : _tercero;
        set => _tercero = value;
    }

    /// <summary>
    /// Nothing to seed, since the type holds no collections. LazyLoader stays null unless the other
    /// constructor ran.
    /// </summary>
    public limitepromo()
    {
    }
}
