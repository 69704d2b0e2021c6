/*
 * Holds one record with a date, quantity and cost values, plus keys to an empresa, areadatos,
 * documento, articulo and bodega. Each scalar setter writes its field and calls OnPropertyChanged
 * with the property name. Each navigation getter gives ShoudLoadNavigationProperty the cached
 * entity's key and the matching key property. It returns the cached entity when that yields false,
 * and otherwise calls Load on the LazyLoader delegate from the one-argument constructor, passing
 * the field by ref.
 */
using System;
using ERP.Constants;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
public class itinvent : BindableBase
{

    private int _id;
    private int _empresaID;
    private int _areadatosID;
    private int _documentID;
    private DateTime _fecha;
    private int _itartrid;
    private string _articuloID;
    private string _bodegaID;
    private decimal _cantidad;
    private decimal _vrcosto;
    private decimal _vrcostototal;
    private string _clasedoc;
    private short? _estadocosto;

    private areadatos _areadatos;
    private articulo _articulo;
    private bodega _bodega;
    private documento _documento;
    private empresa _empresa;

    /// <summary>
    /// Chains to the empty constructor, then stores the delegate used by every navigation getter.
    /// </summary>
    public itinvent(Action<object, string> lazyLoader)
        : this()
    {
        this.LazyLoader = lazyLoader;
    }
    Action<object, string> LazyLoader { get; set; }


    public int id
    {
        get { return _id; }
        set
        {
            _id = value;
            OnPropertyChanged("id");
        }
    }

    public int empresaID
    {
        get { return _empresaID; }
        set
        {
            _empresaID = value;
            OnPropertyChanged("empresaID");
        }
    }

    public int areadatosID
    {
        get { return _areadatosID; }
        set
        {
            _areadatosID = value;
            OnPropertyChanged("areadatosID");
        }
    }

    public int documentID
    {
        get { return _documentID; }
        set
        {
            _documentID = value;
            OnPropertyChanged("documentID");
        }
    }

    /// <summary>
    /// Non-nullable, so a new instance starts at default(DateTime) rather than null.
    /// </summary>
    public DateTime fecha
    {
        get { return _fecha; }
        set
        {
            _fecha = value;
            OnPropertyChanged("fecha");
        }
    }

    /// <summary>
    /// A plain int with no navigation property keyed on it here; it is stored only.
    /// </summary>
    public int itartrid
    {
        get { return _itartrid; }
        set
        {
            _itartrid = value;
            OnPropertyChanged("itartrid");
        }
    }

    public string articuloID
    {
        get { return _articuloID; }
        set
        {
            _articuloID = value;
            OnPropertyChanged("articuloID");
        }
    }

    public string bodegaID
    {
        get { return _bodegaID; }
        set
        {
            _bodegaID = value;
            OnPropertyChanged("bodegaID");
        }
    }

    public decimal cantidad
    {
        get { return _cantidad; }
        set
        {
            _cantidad = value;
            OnPropertyChanged("cantidad");
        }
    }

    public decimal vrcosto
    {
        get { return _vrcosto; }
        set
        {
            _vrcosto = value;
            OnPropertyChanged("vrcosto");
        }
    }

    /// <summary>
    /// Not derived from cantidad and vrcosto. For example, setting cantidad 3 and vrcosto 10 leaves
    /// vrcostototal at its last assigned value rather than 30.
    /// </summary>
    public decimal vrcostototal
    {
        get { return _vrcostototal; }
        set
        {
            _vrcostototal = value;
            OnPropertyChanged("vrcostototal");
        }
    }

    public string clasedoc
    {
        get { return _clasedoc; }
        set
        {
            _clasedoc = value;
            OnPropertyChanged("clasedoc");
        }
    }

    /// <summary>
    /// Nullable short, so null is kept distinct from 0.
    /// </summary>
    public short? estadocosto
    {
        get { return _estadocosto; }
        set
        {
            _estadocosto = value;
            OnPropertyChanged("estadocosto");
        }
    }

    #region Navigations

    public virtual areadatos areadatos
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_areadatos?.id, areadatosID))
               return _areadatos;
           return LazyLoader.Load(this, ref _areadatos, "areadatos");
       }
       set
       {
           _areadatos = value;
       }
    }

    public virtual articulo articulo
    {
       get
       {
           // String key compared with the cached articulo's codigo; bodega below works the same
           // way with bodegaID.
           if (!ShoudLoadNavigationProperty(_articulo?.codigo, articuloID))
               return _articulo;
           return LazyLoader.Load(this, ref _articulo, "articulo");
       }
       set
       {
           _articulo = value;
       }
    }

    public virtual bodega bodega
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_bodega?.codigo, bodegaID))
               return _bodega;
           return LazyLoader.Load(this, ref _bodega, "bodega");
       }
       // Replaces only the cached entity. bodegaID is not updated and no notification is raised;
       // the other navigation setters behave the same way.
       set
       {
           _bodega = value;
       }
    }

    public virtual documento documento
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_documento?.id, documentID))
               return _documento;
           return LazyLoader.Load(this, ref _documento, "documento");
       }
       set
       {
           _documento = value;
       }
    }

    public virtual empresa empresa
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
               return _empresa;
           return LazyLoader.Load(this, ref _empresa, "empresa");
       }
       set
       {
           _empresa = value;
       }
    }
    #endregion



    /// <summary>
    /// Leaves LazyLoader unset, so navigation getters on such an instance pass a null delegate to
    /// Load.
    /// </summary>
    public itinvent()
    {
    }
    /// <summary>
    /// Auto-property with no OnPropertyChanged call, so assigning it raises no notification.
    /// </summary>
    public int originalID { get; set; }

}

}
