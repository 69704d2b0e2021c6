/*
 * Holds one record of key values and a timestamp, exposed as properties that raise change
 * notifications, plus five related objects reached through those keys. Each scalar setter stores
 * the new value and then calls OnPropertyChanged with the property's name. Each navigation getter
 * passes the cached object's key and the matching foreign-key property to
 * ShoudLoadNavigationProperty. When that returns true, it calls LazyLoader.Load with this entity,
 * the backing field by reference and the property name, and returns the loaded object. Otherwise
 * it returns the cached field as it is.
 */
namespace ERP.Entities;

using System;
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities.Extensions;

public class ctasingredev : BindableBase
{
    /// <summary>
    /// Chains to the parameterless constructor, then keeps the loader for the navigation getters.
    /// </summary>
    public ctasingredev(Action<object, string> lazyLoader)
        : this() => this.LazyLoader = lazyLoader;

    public ctasingredev()
    {
    }

    /// <summary>
    /// Has no public accessor, so only the constructor above can set a loader.
    /// </summary>
    private Action<object, string> LazyLoader { get; set; }

    private int _id;

    public int id
    {
        get => this._id;
        set
        {
            // The field is written before the notification so that handlers reading id see the new
            // value.
            this._id = value;
            this.OnPropertyChanged(nameof(id));
        }
    }

    private string _grupoctasID;

    public string grupoctasID
    {
        get => this._grupoctasID;
        set
        {
            this._grupoctasID = value;
            this.OnPropertyChanged(nameof(grupoctasID));
        }
    }

    private string _tarivaID;

    public string tarivaID
    {
        get => this._tarivaID;
        set
        {
            this._tarivaID = value;
            this.OnPropertyChanged(nameof(tarivaID));
        }
    }

    private string _ctaingreID;

    public string ctaingreID
    {
        get => this._ctaingreID;
        set
        {
            this._ctaingreID = value;
            this.OnPropertyChanged(nameof(ctaingreID));
        }
    }

    private string _ctadevvenID;

    public string ctadevvenID
    {
        get => this._ctadevvenID;
        set
        {
            this._ctadevvenID = value;
            this.OnPropertyChanged(nameof(ctadevvenID));
        }
    }

    private int _empresaID;

    public int empresaID
    {
        get => this._empresaID;
        set
        {
            this._empresaID = value;
            this.OnPropertyChanged(nameof(empresaID));
        }
    }

    private DateTime _fupdate;

    public DateTime fupdate
    {
        get => this._fupdate;
        set
        {
            this._fupdate = value;
            this.OnPropertyChanged(nameof(fupdate));
        }
    }

    /// <summary>
    /// Assigning ctadevven only replaces this cache: ctadevvenID is not changed and no notification
    /// is raised. Whether the next get keeps the assigned object depends on
    /// ShoudLoadNavigationProperty, which is given its codigo and ctadevvenID.
    /// </summary>
    private cuenta _ctadevven;

    /// <summary>
    /// Parent cuenta pointed by [ctasingredev].([ctadevvenID])
    /// </summary>
    public virtual cuenta ctadevven { get => this.ShoudLoadNavigationProperty(this._ctadevven?.codigo, this.ctadevvenID) ? this.LazyLoader.Load(this, ref this._ctadevven, nameof(ctadevven)) : this._ctadevven; set => this._ctadevven = value; }

    private cuenta _ctaingre;

    /// <summary>
    /// Parent cuenta pointed by [ctasingredev].([ctaingreID])
    /// </summary>
    public virtual cuenta ctaingre { get => this.ShoudLoadNavigationProperty(this._ctaingre?.codigo, this.ctaingreID) ? this.LazyLoader.Load(this, ref this._ctaingre, nameof(ctaingre)) : this._ctaingre; set => this._ctaingre = value; }

    /// <summary>
    /// Compared by its int id against empresaID, whereas the cuenta and tariva caches are matched
    /// by codigo against string keys.
    /// </summary>
    private empresa _empresa;

    /// <summary>
    /// Parent empresa pointed by [ctasingredev].([empresaID])
    /// </summary>
    public virtual empresa empresa { get => this.ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID) ? this.LazyLoader.Load(this, ref this._empresa, nameof(empresa)) : this._empresa; set => this._empresa = value; }

    /// <summary>
    /// Its id is compared against the string grupoctasID.
    /// </summary>
    private grupoctas _grupoctas;

    /// <summary>
    /// Parent grupoctas pointed by [ctasingredev].([grupoctasID])
    /// </summary>
    public virtual grupoctas grupoctas { get => this.ShoudLoadNavigationProperty(this._grupoctas?.id, this.grupoctasID) ? this.LazyLoader.Load(this, ref this._grupoctas, nameof(grupoctas)) : this._grupoctas; set => this._grupoctas = value; }

    private tariva _tariva;

    /// <summary>
    /// Parent tariva pointed by [ctasingredev].([tarivaID])
    /// </summary>
    public virtual tariva tariva { get => this.ShoudLoadNavigationProperty(this._tariva?.codigo, this.tarivaID) ? this.LazyLoader.Load(this, ref this._tariva, nameof(tariva)) : this._tariva; set => this._tariva = value; }
}
