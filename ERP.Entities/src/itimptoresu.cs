/*
 * Holds one record with a documento key, an imptoimpuesto key and five decimal amounts. Each
 * setter writes its field and then calls OnPropertyChanged with the property's name. The two
 * navigation getters ask ShoudLoadNavigationProperty, given the cached entity's id and the
 * matching key, whether to return the cached entity or to call Load on the constructor-supplied
 * LazyLoader delegate with a ref to the field.
 */
using System;
using ERP.Constants;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
public class itimptoresu : BindableBase
{

    private int _Id;
    private int _documentID;
    private int _imptoimpuestoID;
    private decimal _tasa;
    private decimal _vrbase;
    private decimal _vrimptounidad;
    private decimal _cantidadimpto;
    private decimal _vrimpuesto;

    private documento _documento;
    private imptoimpuesto _imptoimpuesto;

    public itimptoresu(Action<object, string> lazyLoader)
        : this()
    {
        this.LazyLoader = lazyLoader;
    }
    Action<object, string> LazyLoader { get; set; }


    /// <summary>
    /// Named Id with a capital I, and that exact string is what OnPropertyChanged receives.
    /// </summary>
    public int Id
    {
        get { return _Id; }
        set
        {
            _Id = value;
            OnPropertyChanged("Id");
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
    public int imptoimpuestoID
    {
        get { return _imptoimpuestoID; }
        set
        {
            _imptoimpuestoID = value;
            OnPropertyChanged("imptoimpuestoID");
        }
    }

    public decimal tasa
    {
        get { return _tasa; }
        set
        {
            _tasa = value;
            OnPropertyChanged("tasa");
        }
    }

    public decimal vrbase
    {
        get { return _vrbase; }
        set
        {
            _vrbase = value;
            OnPropertyChanged("vrbase");
        }
    }

    public decimal vrimptounidad
    {
        get { return _vrimptounidad; }
        set
        {
            _vrimptounidad = value;
            OnPropertyChanged("vrimptounidad");
        }
    }

    public decimal cantidadimpto
    {
        get { return _cantidadimpto; }
        set
        {
            _cantidadimpto = value;
            OnPropertyChanged("cantidadimpto");
        }
    }

    /// <summary>
    /// Stored as given; no property multiplies tasa by vrbase, or vrimptounidad by cantidadimpto.
    /// For example, setting tasa 19 and vrbase 100 leaves vrimpuesto at its last assigned value
    /// rather than 19.
    /// </summary>
    public decimal vrimpuesto
    {
        get { return _vrimpuesto; }
        set
        {
            _vrimpuesto = value;
            OnPropertyChanged("vrimpuesto");
        }
    }

    #region Navigations

    public virtual documento documento
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_documento?.id, documentID))
               return _documento;
           return LazyLoader.Load(this, ref _documento, "documento");
       }
       // Replaces only the cached entity. documentID stays as it was and no change notification is
       // raised.
       set
       {
           _documento = value;
       }
    }

    public virtual imptoimpuesto imptoimpuesto
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_imptoimpuesto?.id, imptoimpuestoID))
               return _imptoimpuesto;
           return LazyLoader.Load(this, ref _imptoimpuesto, "imptoimpuesto");
       }
       set
       {
           _imptoimpuesto = value;
       }
    }
    #endregion



    /// <summary>
    /// Leaves LazyLoader unset, so navigation getters on such an instance pass a null delegate to
    /// Load.
    /// </summary>
    public itimptoresu()
    {
    }

}

}
