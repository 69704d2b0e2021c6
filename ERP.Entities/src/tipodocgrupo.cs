/*
 * Represents a record with a code, a name, an owning empresaID and creation and modification
 * stamps, and raises a BindableBase change notification each time a scalar property is assigned.
 * Its four collection navigations and the empresa reference send reads through an injected loader
 * delegate, while their setters only store the field. ToString gives a code-and-name label.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities;

public class tipodocgrupo : BindableBase
{
    public tipodocgrupo(Action<object, string> lazyLoader) : this()
    {
        // Assigned only after this() has already seeded the four collections with empty sets.
        LazyLoader = lazyLoader;
    }

    /// <summary>
    /// Permite la carga en caso de necesitar datos relacionados
    /// </summary>
    private Action<object, string> LazyLoader { get; set; }

    private string _codigo;
    public string codigo
    {
        get => _codigo;
        set
        {
            _codigo = value;
            // Notifies on every assignment, even when the new value equals the old one, since no
            // comparison is made.
            OnPropertyChanged(nameof(codigo));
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

    private string _creadopor;
    public string creadopor
    {
        get => _creadopor;
        set
        {
            _creadopor = value;
            OnPropertyChanged(nameof(creadopor));
        }
    }

    private DateTime? _fcreo;
    public DateTime? fcreo
    {
        get => _fcreo;
        set
        {
            _fcreo = value;
            OnPropertyChanged(nameof(fcreo));
        }
    }

    private string _modifipor;
    public string modifipor
    {
        get => _modifipor;
        set
        {
            _modifipor = value;
            OnPropertyChanged(nameof(modifipor));
        }
    }

    private DateTime? _fupdate;
    public DateTime? fupdate
    {
        get => _fupdate;
        set
        {
            _fupdate = value;
            OnPropertyChanged(nameof(fupdate));
        }
    }

    private ICollection<condicionpromo> _condicionpromos;
    public virtual ICollection<condicionpromo> condicionpromos
    {
        // Every read calls Load and passes the backing field by reference so the helper can assign
        // it; the setter below stores the value with no notification and no loading.
        get => LazyLoader.Load(this, ref _condicionpromos, nameof(condicionpromos));
        set => _condicionpromos = value;
    }

    private ICollection<pdatipodocgrupo> _pdatipodocgrupos;
    public virtual ICollection<pdatipodocgrupo> pdatipodocgrupos
    {
        get => LazyLoader.Load(this, ref _pdatipodocgrupos, nameof(pdatipodocgrupos));
        set => _pdatipodocgrupos = value;
    }

    private ICollection<regla> _reglas;
    public virtual ICollection<regla> reglas
    {
        get => LazyLoader.Load(this, ref _reglas, nameof(reglas));
        set => _reglas = value;
    }

    private ICollection<tipodoc> _tipodocs;
    public virtual ICollection<tipodoc> tipodocs
    {
        get => LazyLoader.Load(this, ref _tipodocs, nameof(tipodocs));
        set => _tipodocs = value;
    }

    private empresa _empresa;
    public virtual empresa empresa
    {
        // If ShoudLoadNavigationProperty returns false for the cached empresa's id (null when
        // nothing is cached) and empresaID, the cached value is returned untouched; otherwise the
        // read goes through the loader, as the collections do.
        get => !ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? _empresa : LazyLoader.Load(this, ref _empresa, nameof(empresa));
        set => _empresa = value;
    }

    public tipodocgrupo()
    {
        // Goes through the setters, which write the fields directly, so construction does not call
        // Load.
        condicionpromos = new HashSet<condicionpromo>();
        pdatipodocgrupos = new HashSet<pdatipodocgrupo>();
        reglas = new HashSet<regla>();
        tipodocs = new HashSet<tipodoc>();
    }

    public override string ToString()
    {
        // Null parts concatenate as empty strings, so codigo "A1" and nombre "Ventas" give "A1 -
        // Ventas", and both null give " - ".
        return codigo + " - " + nombre;
    }
}
