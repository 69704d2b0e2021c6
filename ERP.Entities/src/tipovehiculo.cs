/*
 * Models a record keyed by an int id, with a name and an owning empresaID that each notify on
 * change, plus a vehiculos collection and an empresa reference whose getters go through the lazy
 * loader. The parameterless constructor gives vehiculos an empty HashSet.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities;

public class tipovehiculo : BindableBase
{
    public tipovehiculo(Action<object, string> lazyLoader) : this()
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

    private int _empresaID;
    public int empresaID
    {
        get => _empresaID;
        set
        {
            _empresaID = value;
            OnPropertyChanged(nameof(empresaID));
        }
    }

    private ICollection<vehiculo> _vehiculos;
    public virtual ICollection<vehiculo> vehiculos
    {
        // Read through Load on each access; the set assigned in the constructor is the field's
        // starting value.
        get => LazyLoader.Load(this, ref _vehiculos, nameof(vehiculos));
        set => _vehiculos = value;
    }

    private empresa _empresa;
    public virtual empresa empresa
    {
        get => !ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? _empresa : LazyLoader.Load(this, ref _empresa, nameof(empresa));
        set => _empresa = value;
    }

    public tipovehiculo()
    {
        vehiculos = new HashSet<vehiculo>();
    }

    public override string ToString()
    {
        // The id is formatted with ToString, so id 3 and nombre "Camion" give "3 - Camion", and a
        // null nombre leaves "3 - ".
        return id.ToString() + " - " + nombre;
    }
}
