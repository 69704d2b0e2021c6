/*
 * Models a linea keyed by a string codigo, with a nombre, an empresaID, a versionfila byte array
 * and creation and update audit fields. It parents five collections: articulos, artsmodelopres,
 * artspromos, reglaarts and reglapuntos. Scalar setters store the value and raise
 * OnPropertyChanged every time. Each collection getter always routes through LazyLoader.Load with
 * its backing field passed by ref. The empresa getter uses the loader only when
 * ShoudLoadNavigationProperty returns true; it is given the cached empresa's id and empresaID.
 * Both constructors start every collection as an empty HashSet.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP.Entities;

public class linea : BindableBase
{
    /// <summary>
    /// Chains to the parameterless constructor, so the five empty sets exist before LazyLoader is
    /// stored.
    /// </summary>
    public linea(Action<object, string> lazyLoader) : this()
    {
        LazyLoader = lazyLoader;
    }

    private Action<object, string> LazyLoader { get; set; }

    private string _codigo;
    /// <summary>
    /// Unlike most entities here, the key is a string, which ToString also shows.
    /// </summary>
    public string codigo
    {
        get { return _codigo; }
        set
        {
            _codigo = value;
            OnPropertyChanged(nameof(codigo));
        }
    }

    private string _nombre;
    public string nombre
    {
        get { return _nombre; }
        set
        {
            _nombre = value;
            OnPropertyChanged(nameof(nombre));
        }
    }

    private byte[] _versionfila;
    /// <summary>
    /// The setter keeps the array reference given, so edits inside the array raise no notification.
    /// </summary>
    public byte[] versionfila
    {
        get { return _versionfila; }
        set
        {
            _versionfila = value;
            OnPropertyChanged(nameof(versionfila));
        }
    }

    private string _creadopor;
    public string creadopor
    {
        get { return _creadopor; }
        set
        {
            _creadopor = value;
            OnPropertyChanged(nameof(creadopor));
        }
    }

    private DateTime? _fcreo;
    public DateTime? fcreo
    {
        get { return _fcreo; }
        set
        {
            _fcreo = value;
            OnPropertyChanged(nameof(fcreo));
        }
    }

    private string _modifipor;
    public string modifipor
    {
        get { return _modifipor; }
        set
        {
            _modifipor = value;
            OnPropertyChanged(nameof(modifipor));
        }
    }

    private DateTime? _fupdate;
    public DateTime? fupdate
    {
        get { return _fupdate; }
        set
        {
            _fupdate = value;
            OnPropertyChanged(nameof(fupdate));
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

    private ICollection<articulo> _articulos;
    public virtual ICollection<articulo> articulos 
    {
        // No key check here: every read of articulos goes through LazyLoader.Load, even after the
        // constructor has assigned an empty set.
        get => LazyLoader.Load(this, ref _articulos);
        set => _articulos = value;
    }

    private ICollection<artsmodelopre> _artsmodelopres;
    public virtual ICollection<artsmodelopre> artsmodelopres 
    {
        get => LazyLoader.Load(this, ref _artsmodelopres);
        set => _artsmodelopres = value;
    }

    private ICollection<artspromo> _artspromos;
    public virtual ICollection<artspromo> artspromos 
    {
        get => LazyLoader.Load(this, ref _artspromos);
        set => _artspromos = value;
    }

    private ICollection<reglaart> _reglaarts;
    public virtual ICollection<reglaart> reglaarts 
    {
        get => LazyLoader.Load(this, ref _reglaarts);
        set => _reglaarts = value;
    }

    private ICollection<reglapuntos> _reglapuntos;
    public virtual ICollection<reglapuntos> reglapuntos 
    {
        get => LazyLoader.Load(this, ref _reglapuntos);
        set => _reglapuntos = value;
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

    public linea()
    {
        // Assigning through the setters writes the fields directly and calls no loader, which
        // matters because LazyLoader is not yet set when this runs.
        articulos = new HashSet<articulo>();
        artsmodelopres = new HashSet<artsmodelopre>();
        artspromos = new HashSet<artspromo>();
        reglaarts = new HashSet<reglaart>();
        this.reglapuntos = new HashSet<reglapuntos>();
    }

    public override string ToString()
    {
        // Joins codigo and nombre with " - ". codigo "L01" and nombre "Herramientas" give "L01 -
        // Herramientas", and a null nombre leaves "L01 - ".
        return $"{codigo} - {nombre}";
    }
}
