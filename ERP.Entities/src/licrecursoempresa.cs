/*
 * Stores five string settings (cadenaconexiondb, cadenaconexionadmindb, uriservicioventas,
 * descripcion, seriallicencia) for one record, with its licmoduloempresa rows beneath it. Scalar
 * setters store the value and raise OnPropertyChanged. The module collection and the licrecurso
 * navigation read through the LazyLoader delegate set by the one-argument constructor. Both
 * constructors leave licmoduloempresas as an empty HashSet before any loader is known.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP.Entities;

public class licrecursoempresa : BindableBase
{
    public licrecursoempresa(Action<object, string> lazyLoader) : this()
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

    private string _cadenaconexiondb;
    public string cadenaconexiondb
    {
        get { return _cadenaconexiondb; }
        set
        {
            _cadenaconexiondb = value;
            OnPropertyChanged(nameof(cadenaconexiondb));
        }
    }

    private string _cadenaconexionadmindb;
    public string cadenaconexionadmindb
    {
        get { return _cadenaconexionadmindb; }
        set
        {
            _cadenaconexionadmindb = value;
            OnPropertyChanged(nameof(cadenaconexionadmindb));
        }
    }

    private string _uriservicioventas;
    public string uriservicioventas
    {
        get { return _uriservicioventas; }
        set
        {
            _uriservicioventas = value;
            OnPropertyChanged(nameof(uriservicioventas));
        }
    }

    private string _descripcion;
    public string descripcion
    {
        get { return _descripcion; }
        set
        {
            _descripcion = value;
            OnPropertyChanged(nameof(descripcion));
        }
    }

    private string _seriallicencia;
    public string seriallicencia
    {
        get { return _seriallicencia; }
        set
        {
            _seriallicencia = value;
            OnPropertyChanged(nameof(seriallicencia));
        }
    }

    private ICollection<licmoduloempresa> _licmoduloempresas;
    public virtual ICollection<licmoduloempresa> licmoduloempresas 
    {
        get => LazyLoader.Load(this, ref _licmoduloempresas);
        set => _licmoduloempresas = value;
    }

    private licrecurso _licrecurso;
    public virtual licrecurso licrecurso
    {
        // The key compared with the cached licrecurso's id is this row's own id, since the type
        // holds no separate licrecurso key. The loader runs only when ShoudLoadNavigationProperty
        // returns true.
        get => 
         base.ShoudLoadNavigationProperty(_licrecurso?.id, id) 
            ? LazyLoader.Load(this, ref _licrecurso) 
            : _licrecurso;
        set => _licrecurso = value;
    }

    public licrecursoempresa()
    {
        // Assigns through the setter, which writes the field directly and never calls LazyLoader,
        // so it runs before LazyLoader is set.
        licmoduloempresas = new HashSet<licmoduloempresa>();
    }
}
