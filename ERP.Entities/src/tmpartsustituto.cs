/*
 * Holds a flat row that pairs an articuloID with a sustitutoID and adds a sku, a name and two sale
 * values, with every property raising a change notification on assignment. Unlike the entities
 * above it has no navigation properties, so each getter returns only its backing field.
 */
using System;
using Fennetix.Common.Core;

namespace ERP.Entities;

public class tmpartsustituto : BindableBase
{
    public tmpartsustituto(Action<object, string> lazyLoader) : this()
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

    private string _articuloID;
    public string articuloID
    {
        get => _articuloID;
        set
        {
            _articuloID = value;
            OnPropertyChanged(nameof(articuloID));
        }
    }

    private string _sustitutoID;
    public string sustitutoID
    {
        get => _sustitutoID;
        set
        {
            _sustitutoID = value;
            OnPropertyChanged(nameof(sustitutoID));
        }
    }

    private long? _sku;
    /// <summary>
    /// Nullable, so a missing sku stays null instead of defaulting to 0.
    /// </summary>
    public long? sku
    {
        get => _sku;
        set
        {
            _sku = value;
            OnPropertyChanged(nameof(sku));
        }
    }

    private string _nombre;
    public string nombre
    {
        get => _nombre;
        set
        {
            _nombre = value;
            OnPropertyChanged(nameof(nombre));
        }
    }

    private decimal? _valorventa1;
    /// <summary>
    /// valorventa1 and valorventa2 are independent nullable decimals; the class neither derives one
    /// from the other nor checks them against each other.
    /// </summary>
    public decimal? valorventa1
    {
        get => _valorventa1;
        set
        {
            _valorventa1 = value;
            OnPropertyChanged(nameof(valorventa1));
        }
    }

    private decimal? _valorventa2;
    public decimal? valorventa2
    {
        get => _valorventa2;
        set
        {
            _valorventa2 = value;
            OnPropertyChanged(nameof(valorventa2));
        }
    }

    public tmpartsustituto()
    {
    }
}
