/*
 * Holds a record with a code, a name, a codfut value and an owning empresaID, each raising a
 * change notification when set; its only related entity is empresa, read through the same
 * conditional lazy-load getter as the other entities here, and with no collections to seed the
 * parameterless constructor is empty.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities;

public class tipodocp : BindableBase
{
    public tipodocp(Action<object, string> lazyLoader) : this()
    {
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

    private string _codfut;
    public string codfut
    {
        get => _codfut;
        set
        {
            _codfut = value;
            OnPropertyChanged(nameof(codfut));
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

    private empresa _empresa;
    public virtual empresa empresa
    {
        // Keeps the cached empresa unless ShoudLoadNavigationProperty, given its id and empresaID,
        // calls for a read through LazyLoader.
        get => !ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? _empresa : LazyLoader.Load(this, ref _empresa, nameof(empresa));
        set => _empresa = value;
    }

    public tipodocp()
    {
    }
}
