/*
 * Holds one flat row tied to a clienteID, with type and number, two dates, total, subtotal and iva
 * amounts, an optional recaudo amount, seller data, and four numbered tiers of day counts with
 * matching values. Every property only stores its value and raises a change notification, so no
 * amount is computed or checked here. There are no navigations, so the row is linked to client and
 * seller only by string IDs.
 */
using System;
using Fennetix.Common.Core;

namespace ERP.Entities;

public class tmpcartera : BindableBase
{
    public tmpcartera(Action<object, string> lazyLoader) : this()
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

    private string _clienteID;
    public string clienteID
    {
        get => _clienteID;
        set
        {
            _clienteID = value;
            OnPropertyChanged(nameof(clienteID));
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

    private string _fecha;
    /// <summary>
    /// fecha and fechaven are plain strings, not DateTime, so no date is parsed or validated on
    /// assignment, and using them as dates requires a parse.
    /// </summary>
    public string fecha
    {
        get => _fecha;
        set
        {
            _fecha = value;
            OnPropertyChanged(nameof(fecha));
        }
    }

    private string _fechaven;
    public string fechaven
    {
        get => _fechaven;
        set
        {
            _fechaven = value;
            OnPropertyChanged(nameof(fechaven));
        }
    }

    private decimal _vrtotal;
    /// <summary>
    /// Non-nullable, so vrtotal, vrsubtotal and vriva read 0 until they are assigned; the class
    /// does not tie vrtotal to the other two, so a subtotal of 100 and an iva of 19 can sit beside
    /// any total.
    /// </summary>
    public decimal vrtotal
    {
        get => _vrtotal;
        set
        {
            _vrtotal = value;
            OnPropertyChanged(nameof(vrtotal));
        }
    }

    private decimal _vrsubtotal;
    public decimal vrsubtotal
    {
        get => _vrsubtotal;
        set
        {
            _vrsubtotal = value;
            OnPropertyChanged(nameof(vrsubtotal));
        }
    }

    private decimal _vriva;
    public decimal vriva
    {
        get => _vriva;
        set
        {
            _vriva = value;
            OnPropertyChanged(nameof(vriva));
        }
    }

    private decimal? _vrrecaudo;
    /// <summary>
    /// Nullable, unlike the three amounts above, so null marks a missing vrrecaudo as distinct from
    /// 0.
    /// </summary>
    public decimal? vrrecaudo
    {
        get => _vrrecaudo;
        set
        {
            _vrrecaudo = value;
            OnPropertyChanged(nameof(vrrecaudo));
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

    private string _nomvendedor;
    /// <summary>
    /// nomvendedor is stored as its own text beside vendedorID, so the two can disagree; nothing
    /// here derives one from the other.
    /// </summary>
    public string nomvendedor
    {
        get => _nomvendedor;
        set
        {
            _nomvendedor = value;
            OnPropertyChanged(nameof(nomvendedor));
        }
    }

    private int? _dias1sipagaAntesDe;
    /// <summary>
    /// First of four numbered tiers, where each dias*sipagaAntesDe int pairs by number with a
    /// vrDto*sipagaAntesDe decimal; both are nullable and unchecked, so a tier can hold days
    /// without a value or a value without days, and nothing orders the tiers by days.
    /// </summary>
    public int? dias1sipagaAntesDe
    {
        get => _dias1sipagaAntesDe;
        set
        {
            _dias1sipagaAntesDe = value;
            OnPropertyChanged(nameof(dias1sipagaAntesDe));
        }
    }

    private decimal? _vrDto1sipagaAntesDe;
    public decimal? vrDto1sipagaAntesDe
    {
        get => _vrDto1sipagaAntesDe;
        set
        {
            _vrDto1sipagaAntesDe = value;
            OnPropertyChanged(nameof(vrDto1sipagaAntesDe));
        }
    }

    private int? _dias2sipagaAntesDe;
    public int? dias2sipagaAntesDe
    {
        get => _dias2sipagaAntesDe;
        set
        {
            _dias2sipagaAntesDe = value;
            OnPropertyChanged(nameof(dias2sipagaAntesDe));
        }
    }

    private decimal? _vrDto2sipagaAntesDe;
    public decimal? vrDto2sipagaAntesDe
    {
        get => _vrDto2sipagaAntesDe;
        set
        {
            _vrDto2sipagaAntesDe = value;
            OnPropertyChanged(nameof(vrDto2sipagaAntesDe));
        }
    }

    private int? _dias3sipagaAntesDe;
    public int? dias3sipagaAntesDe
    {
        get => _dias3sipagaAntesDe;
        set
        {
            _dias3sipagaAntesDe = value;
            OnPropertyChanged(nameof(dias3sipagaAntesDe));
        }
    }

    private decimal? _vrDto3sipagaAntesDe;
    public decimal? vrDto3sipagaAntesDe
    {
        get => _vrDto3sipagaAntesDe;
        set
        {
            _vrDto3sipagaAntesDe = value;
            OnPropertyChanged(nameof(vrDto3sipagaAntesDe));
        }
    }

    private int? _dias4sipagaAntesDe;
    /// <summary>
    /// Last tier; because the tiers are separate properties rather than a list, a further tier
    /// would need another pair of fields, each with its own notification.
    /// </summary>
    public int? dias4sipagaAntesDe
    {
        get => _dias4sipagaAntesDe;
        set
        {
            _dias4sipagaAntesDe = value;
            OnPropertyChanged(nameof(dias4sipagaAntesDe));
        }
    }

    private decimal? _vrDto4sipagaAntesDe;
    public decimal? vrDto4sipagaAntesDe
    {
        get => _vrDto4sipagaAntesDe;
        set
        {
            _vrDto4sipagaAntesDe = value;
            OnPropertyChanged(nameof(vrDto4sipagaAntesDe));
        }
    }

    public tmpcartera()
    {
    }
}
