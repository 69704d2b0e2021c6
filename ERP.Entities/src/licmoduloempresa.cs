/*
 * Holds one licensed module row, linking a licrecursoempresa through recursoempresaID to a short
 * modulo code and owning a set of licusuariomodulo rows. Scalar setters store the value and raise
 * OnPropertyChanged. Navigation getters go through the LazyLoader delegate, and only the
 * one-argument constructor assigns it. That constructor chains to the parameterless one first, so
 * licusuariomodulos starts as an empty HashSet either way.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP.Entities;

public class licmoduloempresa : BindableBase
{
    /// <summary>
    /// Chains to the parameterless constructor before storing the loader, so the collection already
    /// exists when LazyLoader gets its value.
    /// </summary>
    public licmoduloempresa(Action<object, string> lazyLoader) : this()
    {
        LazyLoader = lazyLoader;
    }

    private Action<object, string> LazyLoader { get; set; }

    private int _id;
    public int id
    {
        get { return _id; }
        set
        {
            _id = value;
            OnPropertyChanged(nameof(id));
        }
    }

    private int _recursoempresaID;
    public int recursoempresaID
    {
        get { return _recursoempresaID; }
        set
        {
            _recursoempresaID = value;
            OnPropertyChanged(nameof(recursoempresaID));
        }
    }

    private short _modulo;
    public short modulo
    {
        get { return _modulo; }
        set
        {
            _modulo = value;
            OnPropertyChanged(nameof(modulo));
        }
    }

    private ICollection<licusuariomodulo> _licusuariomodulos;
    public virtual ICollection<licusuariomodulo> licusuariomodulos 
    {
        get => LazyLoader.Load(this, ref _licusuariomodulos);
        set => _licusuariomodulos = value;
    }

    private licrecursoempresa _licrecursoempresa;
    public virtual licrecursoempresa licrecursoempresa
    {
        // Calls the loader only when ShoudLoadNavigationProperty returns true. It is given the
        // cached row's id (null when nothing is cached) and recursoempresaID; otherwise the field
        // is returned unchanged.
        get => 
         base.ShoudLoadNavigationProperty(_licrecursoempresa?.id, recursoempresaID) 
            ? LazyLoader.Load(this, ref _licrecursoempresa) 
            : _licrecursoempresa;
        set => _licrecursoempresa = value;
    }

    public licmoduloempresa()
    {
        licusuariomodulos = new HashSet<licusuariomodulo>();
    }
}
