/*
 * Stores one limit record. It holds a start date fechaini with an optional fechafin, a clase with
 * an optional subclase, and decimal limiteinf and limitesup. It also has two flags, esporcentaje
 * and esuvt, an int periodos, and a devengodesde–devengohasta pair. There are no navigations, so
 * LazyLoader is stored but never read in this class. The key property is named Id, capitalised
 * unlike the id of the other entities here. Every setter raises OnPropertyChanged with its own
 * name and validates nothing.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities;

public class limite : BindableBase
{
    public limite(Action<object, string> lazyLoader) : this()
    {
        LazyLoader = lazyLoader;
    }

    private Action<object, string> LazyLoader { get; set; }

    private int _Id;
    public int Id
    {
        get { return _Id; }
        set
        {
            _Id = value;
            OnPropertyChanged(nameof(Id));
        }
    }

    private DateTime _fechaini;
    public DateTime fechaini
    {
        get { return _fechaini; }
        set
        {
            _fechaini = value;
            OnPropertyChanged(nameof(fechaini));
        }
    }

    /// <summary>
    /// Null leaves the record with no end date; nothing compares it with fechaini.
    /// </summary>
    private DateTime? _fechafin;
    public DateTime? fechafin
    {
        get { return _fechafin; }
        set
        {
            _fechafin = value;
            OnPropertyChanged(nameof(fechafin));
        }
    }

    private int _clase;
    public int clase
    {
        get { return _clase; }
        set
        {
            _clase = value;
            OnPropertyChanged(nameof(clase));
        }
    }

    private int? _subclase;
    /// <summary>
    /// Nullable, unlike clase, so a record may carry a clase with no subclase.
    /// </summary>
    public int? subclase
    {
        get { return _subclase; }
        set
        {
            _subclase = value;
            OnPropertyChanged(nameof(subclase));
        }
    }

    /// <summary>
    /// limiteinf and limitesup are kept independently: a limiteinf of 10 with a limitesup of 5 is
    /// stored without complaint. The same holds for devengodesde and devengohasta.
    /// </summary>
    private decimal _limiteinf;
    public decimal limiteinf
    {
        get { return _limiteinf; }
        set
        {
            _limiteinf = value;
            OnPropertyChanged(nameof(limiteinf));
        }
    }

    private decimal _limitesup;
    public decimal limitesup
    {
        get { return _limitesup; }
        set
        {
            _limitesup = value;
            OnPropertyChanged(nameof(limitesup));
        }
    }

    /// <summary>
    /// esporcentaje and esuvt are separate flags with no rule between them, so both may be true at
    /// once.
    /// </summary>
    private bool _esporcentaje;
    public bool esporcentaje
    {
        get { return _esporcentaje; }
        set
        {
            _esporcentaje = value;
            OnPropertyChanged(nameof(esporcentaje));
        }
    }

    private bool _esuvt;
    public bool esuvt
    {
        get { return _esuvt; }
        set
        {
            _esuvt = value;
            OnPropertyChanged(nameof(esuvt));
        }
    }

    private int _periodos;
    public int periodos
    {
        get { return _periodos; }
        set
        {
            _periodos = value;
            OnPropertyChanged(nameof(periodos));
        }
    }

    private decimal _devengodesde;
    public decimal devengodesde
    {
        get { return _devengodesde; }
        set
        {
            _devengodesde = value;
            OnPropertyChanged(nameof(devengodesde));
        }
    }

    private decimal _devengohasta;
    public decimal devengohasta
    {
        get { return _devengohasta; }
        set
        {
            _devengohasta = value;
            OnPropertyChanged(nameof(devengohasta));
        }
    }

    /// <summary>
    /// Empty because the type has no collections to seed.
    /// </summary>
    public limite()
    {
    }
}
