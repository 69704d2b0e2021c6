/*
 * Models a licrecurso row tied to an account by the int cuentausuarioID and to an article by the
 * string articuloID, with a byte estado and a datos string. Every scalar setter stores its value
 * and raises OnPropertyChanged with the property's name, even when the value is unchanged. The
 * articulo and liccuentausuario getters first ask the base ShoudLoadNavigationProperty. The
 * licrecursoempresa getter and the version collection getter always pass through the loader. The
 * parameterless constructor seeds licrecursoversionaplicaciones with an empty HashSet.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP.Entities;

public class licrecurso : BindableBase
{
    /// <summary>
    /// Used when a loader delegate is supplied; the chained parameterless constructor runs first
    /// and seeds the collection.
    /// </summary>
    public licrecurso(Action<object, string> lazyLoader) : this()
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

    private int _cuentausuarioID;
    public int cuentausuarioID
    {
        get { return _cuentausuarioID; }
        set
        {
            _cuentausuarioID = value;
            OnPropertyChanged(nameof(cuentausuarioID));
        }
    }

    private string _articuloID;
    public string articuloID
    {
        get { return _articuloID; }
        set
        {
            _articuloID = value;
            OnPropertyChanged(nameof(articuloID));
        }
    }

    private byte _estado;
    public byte estado
    {
        get { return _estado; }
        set
        {
            _estado = value;
            OnPropertyChanged(nameof(estado));
        }
    }

    private string _datos;
    public string datos
    {
        get { return _datos; }
        set
        {
            _datos = value;
            OnPropertyChanged(nameof(datos));
        }
    }

    private ICollection<licrecursoversionaplicacion> _licrecursoversionaplicaciones;
    public virtual ICollection<licrecursoversionaplicacion> licrecursoversionaplicaciones 
    {
        get => LazyLoader.Load(this, ref _licrecursoversionaplicaciones);
        set => _licrecursoversionaplicaciones = value;
    }

    private licrecursoempresa _licrecursoempresa;
    public virtual licrecursoempresa licrecursoempresa
    {
        // Unlike the other single navigations here, no key check guards this one: each read passes
        // the backing field by ref to LazyLoader.Load.
        get => LazyLoader.Load(this, ref _licrecursoempresa);
        set => _licrecursoempresa = value;
    }

    private articulo _articulo;
    public virtual articulo articulo
    {
        // The cached article's codigo, or null when nothing is cached, is compared against the
        // string articuloID. A false result returns the cached field without calling the loader.
        get => 
         base.ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) 
            ? LazyLoader.Load(this, ref _articulo) 
            : _articulo;
        set => _articulo = value;
    }

    private liccuentausuario _liccuentausuario;
    public virtual liccuentausuario liccuentausuario
    {
        // Same guard keyed by the int cuentausuarioID against the cached account's id.
        get => 
         base.ShoudLoadNavigationProperty(_liccuentausuario?.id, cuentausuarioID) 
            ? LazyLoader.Load(this, ref _liccuentausuario) 
            : _liccuentausuario;
        set => _liccuentausuario = value;
    }

    public licrecurso()
    {
        licrecursoversionaplicaciones = new HashSet<licrecursoversionaplicacion>();
    }
}
