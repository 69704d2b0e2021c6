/*
 * Describes one application version of a given aplicacion number for an empresa. The version is
 * split into four int parts (vmayor, vmenor, vrevision, vcompilacion). It parents both
 * licrecursoversionaplicacion rows and scriptcambiosdb rows. Scalar setters store the value and
 * raise a notification. The two collections always read through LazyLoader, while empresa is
 * guarded by ShoudLoadNavigationProperty with empresaID. Two read-only texts come from the parts:
 * ToString for display and versioncompleta for the dotted number.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP.Entities;

public class licversionaplicacion : BindableBase
{
    public licversionaplicacion(Action<object, string> lazyLoader) : this()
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

    private int _empresaID;
    public int empresaID
    {
        get { return _empresaID; }
        set
        {
            _empresaID = value;
            OnPropertyChanged(nameof(empresaID));
        }
    }

    private int _vmayor;
    public int vmayor
    {
        get { return _vmayor; }
        set
        {
            _vmayor = value;
            OnPropertyChanged(nameof(vmayor));
        }
    }

    private int _vmenor;
    public int vmenor
    {
        get { return _vmenor; }
        set
        {
            _vmenor = value;
            OnPropertyChanged(nameof(vmenor));
        }
    }

    private int _vrevision;
    public int vrevision
    {
        get { return _vrevision; }
        set
        {
            _vrevision = value;
            OnPropertyChanged(nameof(vrevision));
        }
    }

    private int _vcompilacion;
    public int vcompilacion
    {
        get { return _vcompilacion; }
        set
        {
            _vcompilacion = value;
            OnPropertyChanged(nameof(vcompilacion));
        }
    }

    private int _aplicacion;
    public int aplicacion
    {
        get { return _aplicacion; }
        set
        {
            _aplicacion = value;
            OnPropertyChanged(nameof(aplicacion));
        }
    }

    private ICollection<licrecursoversionaplicacion> _licrecursoversionaplicaciones;
    public virtual ICollection<licrecursoversionaplicacion> licrecursoversionaplicaciones 
    {
        // No key check: each read passes the backing field by ref to LazyLoader.Load.
        get => LazyLoader.Load(this, ref _licrecursoversionaplicaciones);
        set => _licrecursoversionaplicaciones = value;
    }

    private ICollection<scriptcambiosdb> _scriptcambiosdb;
    public virtual ICollection<scriptcambiosdb> scriptcambiosdb 
    {
        get => LazyLoader.Load(this, ref _scriptcambiosdb);
        set => _scriptcambiosdb = value;
    }

    private empresa _empresa;
    public virtual empresa empresa
    {
        get => 
         base.ShoudLoadNavigationProperty(_empresa?.id, empresaID) 
            ? LazyLoader.Load(this, ref _empresa) 
            : _empresa;
        set => _empresa = value;
    }

    public licversionaplicacion()
    {
        // Both collections start empty, so a new version can take children before any loader is
        // attached.
        licrecursoversionaplicaciones = new HashSet<licrecursoversionaplicacion>();
        this.scriptcambiosdb = new HashSet<scriptcambiosdb>();
    }

    public override string ToString()
    {
        // Shows only id, vmayor and vrevision, with two spaces before the revision label. For id
        // 7, vmayor 2 and vrevision 5 it gives "ID: 7, Versión: 2,  Revisión: 5".
        return $"ID: {id.ToString()}, Versión: {vmayor.ToString()},  Revisión: {vrevision.ToString()}";
    }

    /// <summary>
    /// Computed on each read with no backing field, so it raises no notification of its own.
    /// vcompilacion is left out: parts 2, 1, 5 with build 40 yield "2.1.5".
    /// </summary>
    public string versioncompleta
    {
        get {
            return $"{vmayor}.{vmenor}.{vrevision}";
        }
    }
}
