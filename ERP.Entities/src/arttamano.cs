/*
 * Entity for an arttamano owned by an empresa and keyed by a long id. Scalar setters raise
 * BindableBase change notifications. The empresa navigation is loaded lazily when
 * ShoudLoadNavigationProperty says the cached object does not fit empresaID. The related
 * artdimvariantearticulo rows are exposed as a lazily loaded collection.
 */
using System.Collections.Generic;
using ERP.Entities.Extensions;

namespace ERP.Entities;

public class arttamano: Fennetix.Common.Core.BindableBase
{
	private long _id;

    private int _empresaID;

    private string _nombre;

    private ICollection<artdimvariantearticulo> _artdimvariantearticulos;

    private empresa _empresa;

    #region public definitions

	public arttamano()
    {
        // Seeds an empty HashSet through the setter, so the collection field is never null after
        // construction.
        artdimvariantearticulos = new HashSet<artdimvariantearticulo>();
    }

	public arttamano(System.Action<object, string> lazyLoader) : this()
    {
        LazyLoader = lazyLoader;
    }

    #endregion
	#region private definitions

	private System.Action<object, string> LazyLoader { get; set; }

	#endregion
	#region public properties

    public long id
    {
			get => this._id;
			set
			{
				this._id= value;
				this.OnPropertyChanged("id");
			}
	}

    public int empresaID
    {
			get => this._empresaID;
			set
			{
				this._empresaID= value;
				this.OnPropertyChanged("empresaID");
			}
	}

    public string nombre
    {
			get => this._nombre;
			set
			{
				this._nombre= value;
				this.OnPropertyChanged("nombre");
			}
	}

    public virtual ICollection<artdimvariantearticulo> artdimvariantearticulos
    {
			// Calls LazyLoader.Load on every read; the setter only replaces the field.
			get => this.LazyLoader.Load(this, ref this._artdimvariantearticulos);
			set => this._artdimvariantearticulos = value;
	}

    public virtual empresa empresa
    {
			get => this.ShoudLoadNavigationProperty<int?, int>(this._empresa?.id, this.empresaID) ? this.LazyLoader.Load(this, ref this._empresa) : this._empresa;
			set => this._empresa = value;
	}


	#endregion
}
