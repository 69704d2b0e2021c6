/*
 * Maps one promocion row for sqlite-net and also holds per-object working state that is never
 * stored. The mapped part is a caller-supplied id, a grupopromoID, NOT NULL flags that start
 * false, nullable fdesde and fhasta dates, and the hdesde and hhasta strings. The working state is
 * two lazily created totals dictionaries keyed by condicionpromo and artspromo instances. It also
 * holds a decimal and a condition that stay 0 and null until their Set methods run. Nothing shown
 * clears this state, so it lasts as long as the object.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace ERP.Entities.Mobile;
public class promocion
{

    private int id_ = 0;
    private int grupopromoID_ = 0;
    private bool activa_ = false;
    private bool acumulable_ = false;
    private string nombre_;
    private string tipobeneficio_;
    private bool lun_ = false;
    private bool mar_ = false;
    private bool mie_ = false;
    private bool jue_ = false;
    private bool vie_ = false;
    private bool sab_ = false;
    private bool dom_ = false;
    private DateTime? fdesde_ = null;
    private DateTime? fhasta_ = null;
    private string hdesde_;
    private string hhasta_;


    [SQLite.PrimaryKey]
    public int id
    {
        get => id_;
        set => id_ = value;
    }

    [SQLite.NotNull]
    public int grupopromoID
    {
        get => grupopromoID_;
        set => grupopromoID_ = value;
    }

    [SQLite.NotNull]
    public bool activa
    {
        get => activa_;
        set => activa_ = value;
    }

    [SQLite.NotNull]
    public bool acumulable
    {
        get => acumulable_;
        set => acumulable_ = value;
    }

    [SQLite.MaxLength(100), SQLite.NotNull]
    public string nombre
    {
        get => nombre_;
        set => nombre_ = value;
    }

    [SQLite.MaxLength(1), SQLite.NotNull]
    public string tipobeneficio
    {
        get => tipobeneficio_;
        set => tipobeneficio_ = value;
    }

    [SQLite.NotNull]
    public bool lun
    {
        get => lun_;
        set => lun_ = value;
    }

    [SQLite.NotNull]
    public bool mar
    {
        get => mar_;
        set => mar_ = value;
    }

    [SQLite.NotNull]
    public bool mie
    {
        get => mie_;
        set => mie_ = value;
    }

    [SQLite.NotNull]
    public bool jue
    {
        get => jue_;
        set => jue_ = value;
    }

    [SQLite.NotNull]
    public bool vie
    {
        get => vie_;
        set => vie_ = value;
    }

    [SQLite.NotNull]
    public bool sab
    {
        get => sab_;
        set => sab_ = value;
    }

    [SQLite.NotNull]
    public bool dom
    {
        get => dom_;
        set => dom_ = value;
    }

    /// <summary>
    /// This is nullable and has no NotNull, so a promocion may be stored with no fdesde or fhasta.
    /// </summary>
    public DateTime? fdesde
    {
        get => fdesde_;
        set => fdesde_ = value;
    }

    public DateTime? fhasta
    {
        get => fhasta_;
        set => fhasta_ = value;
    }

    [SQLite.MaxLength(8)]
    public string hdesde
    {
        get => hdesde_;
        set => hdesde_ = value;
    }

    [SQLite.MaxLength(8)]
    public string hhasta
    {
        get => hhasta_;
        set => hhasta_ = value;
    }

    [SQLite.Ignore]
    public int sg_cambio { get; set; }

    [SQLite.Ignore]
    public string? sg_accion { get; set; }

    /// <summary>
    /// This is not stored. After a query the list is null, so code must load and assign the
    /// conditions before iterating it.
    /// </summary>
    [SQLite.Ignore]
    public List<condicionpromo> condicionpromos { get; set; }

    [SQLite.Ignore]
    public List<artspromo> artspromos { get; set; }

    [SQLite.Ignore]
    public grupopromo grupopromo { get; set; }

    /// <summary>
    /// sqlite-net does not map private fields, so these exist only on the in-memory object.
    /// </summary>
    private Dictionary<condicionpromo, decimal> _TotalesCondi = null;
    private Dictionary<artspromo, decimal> _TotalesArtp = null;
    private decimal _vrveneficiondefinitivo = 0;
    private condicionpromo _condicionDefinitiva = null;

    /// <summary>
    /// Stores the value read back through VrVeneficioDefinitivo. Until this is called, that
    /// property returns 0.
    /// </summary>
    public void SetVrVeneficioDefinitivo(decimal dato)
    {
        _vrveneficiondefinitivo = dato;
    }

    /// <summary>
    /// Stores the condition read back through CondicionDefinitiva. Until this is called that
    /// property returns null, and passing null returns it to that state.
    /// </summary>
    public void SEtCondicionDefinitiva(condicionpromo dato)
    {
        _condicionDefinitiva = dato;
    }

    /// <summary>
    /// The dictionary is created on first read and then reused, so entries added by one caller
    /// remain for the next. Keys use reference equality, because condicionpromo does not override
    /// Equals or GetHashCode: two separate instances that both have id 5 are two different keys.
    /// </summary>
    public Dictionary<condicionpromo, decimal> TotalesCondi
    {
        get
        {
            if (_TotalesCondi == null)
            {
                _TotalesCondi = new Dictionary<condicionpromo, decimal>();
            }
            return _TotalesCondi;
        }
    }

    /// <summary>
    /// Uses the same lazy creation and reference-keyed lookup as TotalesCondi, here for artspromo
    /// instances.
    /// </summary>
    public Dictionary<artspromo, decimal> TotalesArtp
    {
        get
        {
            if (_TotalesArtp == null)
            {
                _TotalesArtp = new Dictionary<artspromo, decimal>();
            }
            return _TotalesArtp;
        }
    }

    public decimal VrVeneficioDefinitivo
    {
        get { return _vrveneficiondefinitivo; }
    }

    public condicionpromo CondicionDefinitiva
    {
        get { return _condicionDefinitiva; }
    }
}
