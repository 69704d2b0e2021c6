/*
 * Holds one record as a bindable object: each scalar property stores its value in a private field
 * and then calls OnPropertyChanged with its own name. The Navigations region exposes related
 * entities keyed by those scalar values. Each navigation getter hands the cached entity's key and
 * the matching key property to ShoudLoadNavigationProperty. When that returns false the cached
 * field is returned as is; otherwise the getter calls Load on the LazyLoader delegate with a ref
 * to the field and returns Load's result. The delegate is present only on instances built with the
 * one-argument constructor.
 */
using System;
using ERP.Constants;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
public class itfpago : BindableBase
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
    private string _dffranquicia;
    private string _dftipocuenta;
    private string _dfnumtarjeta;
    private string _dffechatrx;
    private string _dfhoratrx;
    private Guid? _chequeID;
    private int _areadatosID;
    private int? _docrelaID;
    private int _empresaID;
    private decimal? _vrfpagoex;
    private string _cuotadocr;
    private bool _transacbancariacliente;
    private DateTime? _fechatransacbancaria;
    private string _bancotransacbancariaID;
    private byte[] _voucherinfo;

    private areadatos _areadatos;
    private ccosto _ccosto;
    private cheque _cheque;
    private condipago _condipago;
    private documento _documento;
    private tercero _bancotransacbancaria;
    private documento _documentorela;
    private empresa _empresa;
    private fpago _fpago;
    private tercero _tercero;

    /// <summary>
    /// Runs the empty parameterless constructor first, then keeps the delegate that every
    /// navigation getter passes to Load. This is the only place LazyLoader is assigned.
    /// </summary>
    public itfpago(Action<object, string> lazyLoader)
        : this()
    {
        this.LazyLoader = lazyLoader;
    }
    /// <summary>
    /// Declared with no access modifier, so it is private: nothing outside this class can read or
    /// replace the loader after construction.
    /// </summary>
    Action<object, string> LazyLoader { get; set; }


    /// <summary>
    /// Setters do not compare the old and new values, so assigning the same id again still calls
    /// OnPropertyChanged("id"). Every scalar setter below works the same way.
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
    /// documentID is the key the documento getter checks. Changing it leaves _documento in place;
    /// the next documento read passes the new documentID, together with the old _documento.id, to
    /// ShoudLoadNavigationProperty.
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
    /// Nullable, so null stands for no date set. Nothing in this class derives it from plazo.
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

    /// <summary>
    /// A plain int that starts at 0 on a new instance. It is stored only and feeds no other
    /// property.
    /// </summary>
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
    /// pdtocond, vrdtocond and vrfpago are stored independently, with no range check and no
    /// derivation between them. For example, setting pdtocond to 5 with vrfpago at 200 leaves
    /// vrdtocond at whatever was last assigned; it does not become 10.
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
    /// Nullable decimal, so null is kept distinct from an amount of 0.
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

    public string dffranquicia
    {
        get { return _dffranquicia; }
        set
        {
            _dffranquicia = value;
            OnPropertyChanged("dffranquicia");
        }
    }

    public string dftipocuenta
    {
        get { return _dftipocuenta; }
        set
        {
            _dftipocuenta = value;
            OnPropertyChanged("dftipocuenta");
        }
    }

    public string dfnumtarjeta
    {
        get { return _dfnumtarjeta; }
        set
        {
            _dfnumtarjeta = value;
            OnPropertyChanged("dfnumtarjeta");
        }
    }

    public string dffechatrx
    {
        get { return _dffechatrx; }
        set
        {
            _dffechatrx = value;
            OnPropertyChanged("dffechatrx");
        }
    }

    public string dfhoratrx
    {
        get { return _dfhoratrx; }
        set
        {
            _dfhoratrx = value;
            OnPropertyChanged("dfhoratrx");
        }
    }

    /// <summary>
    /// Guid? key for the cheque navigation. When it is null and no cheque is cached, both values
    /// handed to the load check are null.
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

    /// <summary>
    /// Nullable key for documentorela, not documento. This lets a record point at a second
    /// documento besides the one in documentID.
    /// </summary>
    public int? docrelaID
    {
        get { return _docrelaID; }
        set
        {
            _docrelaID = value;
            OnPropertyChanged("docrelaID");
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

    public decimal? vrfpagoex
    {
        get { return _vrfpagoex; }
        set
        {
            _vrfpagoex = value;
            OnPropertyChanged("vrfpagoex");
        }
    }

    public string cuotadocr
    {
        get { return _cuotadocr; }
        set
        {
            _cuotadocr = value;
            OnPropertyChanged("cuotadocr");
        }
    }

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

    /// <summary>
    /// Assigning stores the array reference as is. Later changes to the array's contents therefore
    /// raise no OnPropertyChanged call; only assigning a new array does.
    /// </summary>
    public byte[] voucherinfo
    {
        get { return _voucherinfo; }
        set
        {
            _voucherinfo = value;
            OnPropertyChanged("voucherinfo");
        }
    }

    #region Navigations

    /// <summary>
    /// Example: a new instance has areadatosID 0 and _areadatos null, so the check receives null
    /// and 0. If an areadatos with id 7 is cached and areadatosID is then set to 9, the check
    /// receives 7 and 9.
    /// </summary>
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
           // Setting a navigation neither updates areadatosID nor calls OnPropertyChanged. The key
           // and the cached entity can therefore disagree until the caller sets both. All
           // navigation setters here behave this way.
           _areadatos = value;
       }
    }

    public virtual ccosto ccosto
    {
       get
       {
           // The string key is compared with the cached entity's codigo rather than an id. A null
           // ccostoID is passed as null.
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

    /// <summary>
    /// Holds a tercero, like the tercero navigation, but is keyed by bancotransacbancariaID instead
    /// of terceroID, so the two can refer to different tercero records.
    /// </summary>
    public virtual tercero bancotransacbancaria
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_bancotransacbancaria?.id, bancotransacbancariaID))
               return _bancotransacbancaria;
           return LazyLoader.Load(this, ref _bancotransacbancaria, "bancotransacbancaria");
       }
       set
       {
           _bancotransacbancaria = value;
       }
    }

    public virtual documento documentorela
    {
       get
       {
           // When docrelaID is null and nothing is cached, both values handed to the check are
           // null.
           if (!ShoudLoadNavigationProperty(_documentorela?.id, docrelaID))
               return _documentorela;
           return LazyLoader.Load(this, ref _documentorela, "documentorela");
       }
       set
       {
           _documentorela = value;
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

    public virtual tercero tercero
    {
       get
       {
           if (!ShoudLoadNavigationProperty(_tercero?.id, terceroID))
               return _tercero;
           return LazyLoader.Load(this, ref _tercero, "tercero");
       }
       set
       {
           _tercero = value;
       }
    }
    #endregion



    /// <summary>
    /// Leaves LazyLoader unset. On an instance built this way, any navigation getter that gets past
    /// the check passes a null delegate to Load.
    /// </summary>
    public itfpago()
    {
    }
    /// <summary>
    /// Auto-property with no OnPropertyChanged call, so changing it raises no notification. No
    /// navigation reads it.
    /// </summary>
    public int originalID { get; set; }

}

}
