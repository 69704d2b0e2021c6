/*
 * Ties a user, named by the string tercerousuario, to one licmoduloempresa through
 * moduloempresaID. Setters raise OnPropertyChanged on every write. The single navigation reads
 * through LazyLoader only when ShoudLoadNavigationProperty returns true; it is given the cached
 * module's id and moduloempresaID.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities;

public class licusuariomodulo : BindableBase
{
    /// <summary>
    /// Without this constructor LazyLoader stays null, as the parameterless one does not set it.
    /// </summary>
    public licusuariomodulo(Action<object, string> lazyLoader) : this()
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

    private int _moduloempresaID;
    public int moduloempresaID
    {
        get { return _moduloempresaID; }
        set
        {
            _moduloempresaID = value;
            OnPropertyChanged(nameof(moduloempresaID));
        }
    }

    private string _tercerousuario;
    public string tercerousuario
    {
        get { return _tercerousuario; }
        set
        {
            _tercerousuario = value;
            OnPropertyChanged(nameof(tercerousuario));
        }
    }

    private licmoduloempresa _licmoduloempresa;
    public virtual licmoduloempresa licmoduloempresa
    {
        get => 
         base.ShoudLoadNavigationProperty(_licmoduloempresa?.id, moduloempresaID) 
            ? LazyLoader.Load(this, ref _licmoduloempresa) 
            : _licmoduloempresa;
        set => _licmoduloempresa = value;
    }

    public licusuariomodulo()
    {
    }
}
