/*
 * Join row pairing one licrecurso (recursoID) with one licversionaplicacion (versionaplicacionID)
 * under its own id. Both navigations are guarded the same way. The getter passes
 * ShoudLoadNavigationProperty the cached entity's id, or null when none is cached, plus the
 * matching foreign key. It calls LazyLoader.Load only on a true result. The type holds no
 * collections, so the parameterless constructor has nothing to seed.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities;

public class licrecursoversionaplicacion : BindableBase
{
    public licrecursoversionaplicacion(Action<object, string> lazyLoader) : this()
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

    private int _versionaplicacionID;
    public int versionaplicacionID
    {
        get { return _versionaplicacionID; }
        set
        {
            _versionaplicacionID = value;
            OnPropertyChanged(nameof(versionaplicacionID));
        }
    }

    private int _recursoID;
    public int recursoID
    {
        get { return _recursoID; }
        set
        {
            _recursoID = value;
            OnPropertyChanged(nameof(recursoID));
        }
    }

    private licrecurso _licrecurso;
    public virtual licrecurso licrecurso
    {
        // If recursoID changes after licrecurso was cached, both the old cached id and the new key
        // reach the check, which decides whether the loader runs again.
        get => 
         base.ShoudLoadNavigationProperty(_licrecurso?.id, recursoID) 
            ? LazyLoader.Load(this, ref _licrecurso) 
            : _licrecurso;
        set => _licrecurso = value;
    }

    private licversionaplicacion _licversionaplicacion;
    public virtual licversionaplicacion licversionaplicacion
    {
        get => 
         base.ShoudLoadNavigationProperty(_licversionaplicacion?.id, versionaplicacionID) 
            ? LazyLoader.Load(this, ref _licversionaplicacion) 
            : _licversionaplicacion;
        set => _licversionaplicacion = value;
    }

    public licrecursoversionaplicacion()
    {
    }
}
