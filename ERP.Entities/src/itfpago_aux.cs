/*
 * Holds one record as a bindable object. Each scalar property writes its private field and then
 * calls OnPropertyChanged with its own name. Nine navigation properties cache related entities.
 * Each one first asks ShoudLoadNavigationProperty, giving it the cached entity's key (null when
 * nothing is cached) and the matching key property. If that returns false, the cached field is
 * returned; otherwise Load runs on the LazyLoader delegate with a ref to the field, so Load can
 * fill the field for later reads. Only the one-argument constructor supplies that delegate.
 */
using System;
using ERP.Constants;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
public class itfpago_aux : BindableBase
{

    private int _id;
    private int _documentID;
    private string _num;
    private int _orden;
    private decimal _vrfpago;
    private DateTime? _fechaven;
    private string _fpagoID;
    private string _ccostoID;
    private string _terceroID;
    private int _plazo;
    private decimal _pdtocond;
    private decimal _vrdtocond;
    private string _voucher;
    private string _condipagoID;
    private decimal? _vrinteres;
    private Guid? _chequeID;
    private int _areadatosID;
    private int _empresaID;
    private bool _transacbancariacliente;
    private DateTime? _fechatransacbancaria;
    private string _bancotransacbancariaID;

    private areadatos _areadatos;
    private ccosto _ccosto;
    private cheque _cheque;
    private condipago _condipago;
    private documento_aux _documento_aux;
    private empresa _empresa;
    private fpago _fpago;
    private tercero _bancotransacbancaria;
    private tercero _tercero_terceroID;

    /// <summary>
    /// Chains to the empty parameterless constructor, then stores the delegate every navigation
    /// getter hands to Load. No other member assigns LazyLoader.
    /// </summary>
    public itfpago_aux(Action<object, string> lazyLoader)
        : this()
    {
        this.LazyLoader = lazyLoader;
    }
    /// <summary>
    /// Private by default, since it has no modifier, so the loader cannot be swapped from outside
    /// after construction.
    /// </summary>
    Action<object, string> LazyLoader { get; set; }


    /// <summary>
    /// Setters raise OnPropertyChanged even when the new value equals the old one; there is no
    /// equality check anywhere in this class.
    /// </summary>
    public int id
    {
        get { return _id; }
        set
        {
            _id = value;
            OnPropertyChanged("id");
        }
    }

    /// <summary>
    /// Keys the documento_aux navigation. Changing it does not clear _documento_aux; the next read
    /// hands the new documentID and the cached documento_aux id to the load check.
    /// </summary>
    public int documentID
    {
        get { return _documentID; }
        set
        {
            _documentID = value;
            OnPropertyChanged("documentID");
        }
    }

    public string num
    {
        get { return _num; }
        set
        {
            _num = value;
            OnPropertyChanged("num");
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

    public decimal vrfpago
    {
        get { return _vrfpago; }
        set
        {
            _vrfpago = value;
            OnPropertyChanged("vrfpago");
        }
    }

    /// <summary>
    /// Nullable, so null stands for no date. It is stored as given and not computed from plazo.
    /// </summary>
    public DateTime? fechaven
    {
        get { return _fechaven; }
        set
        {
            _fechaven = value;
            OnPropertyChanged("fechaven");
        }
    }

    public string fpagoID
    {
        get { return _fpagoID; }
        set
        {
            _fpagoID = value;
            OnPropertyChanged("fpagoID");
        }
    }

    public string ccostoID
    {
        get { return _ccostoID; }
        set
        {
            _ccostoID = value;
            OnPropertyChanged("ccostoID");
        }
    }

    public string terceroID
    {
        get { return _terceroID; }
        set
        {
            _terceroID = value;
            OnPropertyChanged("terceroID");
        }
    }

    public int plazo
    {
        get { return _plazo; }
        set
        {
            _plazo = value;
            OnPropertyChanged("plazo");
        }
    }

    /// <summary>
    /// pdtocond and vrdtocond are stored separately with no link between them. For example, setting
    /// pdtocond to 10 with vrfpago at 50 leaves vrdtocond unchanged instead of making it 5.
    /// </summary>
    public decimal pdtocond
    {
        get { return _pdtocond; }
        set
        {
            _pdtocond = value;
            OnPropertyChanged("pdtocond");
        }
    }

    public decimal vrdtocond
    {
        get { return _vrdtocond; }
        set
        {
            _vrdtocond = value;
            OnPropertyChanged("vrdtocond");
        }
    }

    public string voucher
    {
        get { return _voucher; }
        set
        {
            _voucher = value;
            OnPropertyChanged("voucher");
        }
    }

    public string condipagoID
    {
        get { return _condipagoID; }
        set
        {
            _condipagoID = value;
            OnPropertyChanged("condipagoID");
        }
    }

    /// <summary>
    /// Nullable, so an unset value stays null rather than 0.
    /// </summary>
    public decimal? vrinteres
    {
        get { return _vrinteres; }
        set
        {
            _vrinteres = value;
            OnPropertyChanged("vrinteres");
        }
    }

    /// <summary>
    /// Key for the cheque navigation. When both it and the cached cheque are null, the check
    /// receives two nulls.
    /// </summary>
    public Guid? chequeID
    {
        get { return _chequeID; }
        set
        {
            _chequeID = value;
            OnPropertyChanged("chequeID");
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
    /// A non-nullable bool that starts false on a new instance. It is stored only, with no tie to
    /// fechatransacbancaria or bancotransacbancariaID.
    /// </summary>
    public bool transacbancariacliente
    {
        get { return _transacbancariacliente; }
        set
        {
            _transacbancariacliente = value;
            OnPropertyChanged("transacbancariacliente");
        }
    }

    public DateTime? fechatransacbancaria
    {
        get { return _fechatransacbancaria; }
        set
        {
            _fechatransacbancaria = value;
            OnPropertyChanged("fechatransacbancaria");
        }
    }

    public string bancotransacbancariaID
    {
        get { return _bancotransacbancariaID; }
        set
        {
            _bancotransacbancariaID = value;
            OnPropertyChanged("bancotransacbancariaID");
        }
    }

    #region Navigations

    public virtual areadatos areadatos
    {
       get
       {
           // Example: on a fresh instance areadatosID is 0 and _areadatos is null, so the check
           // receives null and 0. After an areadatos with id 4 is cached and areadatosID is set to
           // 6, it receives 4 and 6.
           if (!ShoudLoadNavigationProperty(_areadatos?.id, areadatosID))
               return _areadatos;
           return LazyLoader.Load(this, ref _areadatos, "areadatos");
       }
       set
       {
           // Replaces only the cached entity. areadatosID is not updated and no OnPropertyChanged
           // is raised. The same holds for every navigation setter in this class.
           _areadatos = value;
       }
    }

    public virtual ccosto ccosto
    {
       get
       {
           // This lookup compares the string key against the cached entity's codigo, not its id.
           if (!ShoudLoadNavigationProperty(_ccosto?.codigo, ccostoID))
               return _ccosto;
           return LazyLoader.Load(this, ref _ccosto, "ccosto");
       }
       set
       {
           _ccosto = value;
       }
    }

    public virtual cheque cheque
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_cheque?.chequeID, chequeID))
               return _cheque;
           return LazyLoader.Load(this, ref _cheque, "cheque");
       }
       set
       {
           _cheque = value;
       }
    }

    public virtual condipago condipago
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_condipago?.codigo, condipagoID))
               return _condipago;
           return LazyLoader.Load(this, ref _condipago, "condipago");
       }
       set
       {
           _condipago = value;
       }
    }

    public virtual documento_aux documento_aux
    {
       get
       {
           // Shares documentID as its key, so the documentID setter is what moves this link to
           // another documento_aux.
           if (!ShoudLoadNavigationProperty(_documento_aux?.id, documentID))
               return _documento_aux;
           return LazyLoader.Load(this, ref _documento_aux, "documento_aux");
       }
       set
       {
           _documento_aux = value;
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

    public virtual fpago fpago
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_fpago?.codigo, fpagoID))
               return _fpago;
           return LazyLoader.Load(this, ref _fpago, "fpago");
       }
       set
       {
           _fpago = value;
       }
    }

    public virtual tercero bancotransacbancaria
    {
       get
       {
           // Returns a tercero keyed by bancotransacbancariaID. This is independent of
           // tercero_terceroID, so the two links can name different tercero records.
           if (!ShoudLoadNavigationProperty(_bancotransacbancaria?.id, bancotransacbancariaID))
               return _bancotransacbancaria;
           return LazyLoader.Load(this, ref _bancotransacbancaria, "bancotransacbancaria");
       }
       set
       {
           _bancotransacbancaria = value;
       }
    }

    public virtual tercero tercero_terceroID
    {
       get
       {
           // Keyed by terceroID. The name passed to Load is "tercero_terceroID", so it matches
           // this property's own name.
           if (!ShoudLoadNavigationProperty(_tercero_terceroID?.id, terceroID))
               return _tercero_terceroID;
           return LazyLoader.Load(this, ref _tercero_terceroID, "tercero_terceroID");
       }
       set
       {
           _tercero_terceroID = value;
       }
    }
    #endregion



    /// <summary>
    /// Leaves LazyLoader unset. On such an instance, any navigation getter that gets past the check
    /// passes a null delegate to Load.
    /// </summary>
    public itfpago_aux()
    {
    }

}

}
