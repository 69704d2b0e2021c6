/*
 * Holds a flat row that links an articuloID to two codbar strings, a description and a category,
 * with each property storing its value and raising a change notification; there are no
 * navigations.
 */
using System;
using Fennetix.Common.Core;

namespace ERP.Entities;

public class tmpcodbar : BindableBase
{
    public tmpcodbar(Action<object, string> lazyLoader) : this()
    {
        LazyLoader = lazyLoader;
    }

    /// <summary>
    /// Permite la carga en caso de necesitar datos relacionados
    /// </summary>
    private Action<object, string> LazyLoader { get; set; }

    private int _Id;
    /// <summary>
    /// Named Id with a capital I, so the notification carries "Id", which differs from the
    /// lowercase id used by the other entities here.
    /// </summary>
    public int Id
    {
        get => _Id;
        set
        {
            _Id = value;
            OnPropertyChanged(nameof(Id));
        }
    }

    private string _articuloID;
    public string articuloID
    {
        get => _articuloID;
        set
        {
            _articuloID = value;
            OnPropertyChanged(nameof(articuloID));
        }
    }

    private string _codbar1;
    /// <summary>
    /// codbar1 and codbar2 are separate nullable strings; nothing requires either one to be set or
    /// the two to differ.
    /// </summary>
    public string codbar1
    {
        get => _codbar1;
        set
        {
            _codbar1 = value;
            OnPropertyChanged(nameof(codbar1));
        }
    }

    private string _codbar2;
    public string codbar2
    {
        get => _codbar2;
        set
        {
            _codbar2 = value;
            OnPropertyChanged(nameof(codbar2));
        }
    }

    private string _descripcion;
    public string descripcion
    {
        get => _descripcion;
        set
        {
            _descripcion = value;
            OnPropertyChanged(nameof(descripcion));
        }
    }

    private string _categoria;
    public string categoria
    {
        get => _categoria;
        set
        {
            _categoria = value;
            OnPropertyChanged(nameof(categoria));
        }
    }

    public tmpcodbar()
    {
    }
}
