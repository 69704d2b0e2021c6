/*
 * Holds one record tied to an empresa, a documento and a tarete, with optional links to an itart
 * and an itcontab. Each scalar setter writes its field and calls OnPropertyChanged with the
 * property's name. Each of the five navigation getters passes the cached entity's key and the
 * matching key property to ShoudLoadNavigationProperty. It returns the cached field when that
 * yields false, and otherwise calls Load on the LazyLoader delegate set by the one-argument
 * constructor.
 */
using System;
using ERP.Constants;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
public class itimptorete : BindableBase
{

    private int _id;
    private int _empresaID;
    private int _documentoID;
    private int _orden;
    private string _tareteID;
    private decimal _vrimpuesto;
    private decimal _vrbaseimponible;
    private decimal _porcevalor;
    private int? _itartID;
    private int? _itcontabID;

    private documento _documento;
    private empresa _empresa;
    private itart _itart;
    private itcontab _itcontab;
    private tarete _tarete;

    /// <summary>
    /// Runs the empty constructor first, then keeps the delegate that the navigation getters give
    /// to Load.
    /// </summary>
    public itimptorete(Action<object, string> lazyLoader)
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

    /// <summary>
    /// Spelled documentoID here, and that name both keys the documento navigation and is the string
    /// sent to OnPropertyChanged.
    /// </summary>
    public int documentoID
    {
        get { return _documentoID; }
        set
        {
            _documentoID = value;
            OnPropertyChanged("documentoID");
        }
    }

    public int orden
    {
        get { return _orden; }
        set
        {
            _orden = value;
            OnPropertyChanged("orden");
        }
    }

    public string tareteID
    {
        get { return _tareteID; }
        set
        {
            _tareteID = value;
            OnPropertyChanged("tareteID");
        }
    }

    public decimal vrimpuesto
    {
        get { return _vrimpuesto; }
        set
        {
            _vrimpuesto = value;
            OnPropertyChanged("vrimpuesto");
        }
    }

    public decimal vrbaseimponible
    {
        get { return _vrbaseimponible; }
        set
        {
            _vrbaseimponible = value;
            OnPropertyChanged("vrbaseimponible");
        }
    }

    /// <summary>
    /// Stored independently of vrbaseimponible and vrimpuesto. For example, setting porcevalor 4
    /// and vrbaseimponible 1000 does not turn vrimpuesto into 40; it keeps its last assigned value.
    /// </summary>
    public decimal porcevalor
    {
        get { return _porcevalor; }
        set
        {
            _porcevalor = value;
            OnPropertyChanged("porcevalor");
        }
    }

    /// <summary>
    /// Nullable, so null means no itart link. With nothing cached, the itart check then receives
    /// two nulls.
    /// </summary>
    public int? itartID
    {
        get { return _itartID; }
        set
        {
            _itartID = value;
            OnPropertyChanged("itartID");
        }
    }

    public int? itcontabID
    {
        get { return _itcontabID; }
        set
        {
            _itcontabID = value;
            OnPropertyChanged("itcontabID");
        }
    }

    #region Navigations

    /// <summary>
    /// Example: a fresh instance has documentoID 0 and _documento null, so the check receives null
    /// and 0.
    /// </summary>
    public virtual documento documento
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_documento?.id, documentoID))
               return _documento;
           return LazyLoader.Load(this, ref _documento, "documento");
       }
       // Sets only the cached entity. documentoID is not changed and no OnPropertyChanged is
       // raised.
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

    public virtual itart itart
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_itart?.id, itartID))
               return _itart;
           return LazyLoader.Load(this, ref _itart, "itart");
       }
       set
       {
           _itart = value;
       }
    }

    public virtual itcontab itcontab
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_itcontab?.id, itcontabID))
               return _itcontab;
           return LazyLoader.Load(this, ref _itcontab, "itcontab");
       }
       set
       {
           _itcontab = value;
       }
    }

    public virtual tarete tarete
    {
       get
       {
           // Compares the string tareteID with the cached tarete's codigo, not an id.
           if (!ShoudLoadNavigationProperty(_tarete?.codigo, tareteID))
               return _tarete;
           return LazyLoader.Load(this, ref _tarete, "tarete");
       }
       set
       {
           _tarete = value;
       }
    }
    #endregion



    /// <summary>
    /// Leaves LazyLoader unset, so navigation getters on such an instance pass a null delegate to
    /// Load.
    /// </summary>
    public itimptorete()
    {
    }

}

}
