/*
 * Entity for an arttipoatributo owned by an empresa, with nombre, tipodato and the eslistafija
 * flag. Scalar setters raise BindableBase change notifications. Two collections, artatributos and
 * artopcionesvalortipoatributos, are read through LazyLoader.Load. The empresa navigation is
 * loaded only when ShoudLoadNavigationProperty says the cached object does not fit empresaID.
 */
using System.Collections.Generic;
using ERP.Entities.Extensions;

namespace ERP.Entities;

public class arttipoatributo: Fennetix.Common.Core.BindableBase
{
	private int _id;

    private int _empresaID;

    private string _nombre;

    private string _tipodato;

    private bool _eslistafija;

    private ICollection<artatributo> _artatributos;

    private ICollection<artopcionesvalortipoatributo> _artopcionesvalortipoatributos;

    private empresa _empresa;

    #region public definitions

	public arttipoatributo()
    {
        // Both collections start as empty HashSets, assigned through their setters, before any
        // lazy load.
        artatributos = new HashSet<artatributo>();
        artopcionesvalortipoatributos = new HashSet<artopcionesvalortipoatributo>();
    }

	public arttipoatributo(System.Action<object, string> lazyLoader) : this()
    {
        LazyLoader = lazyLoader;
    }

    #endregion
	#region private definitions

	private System.Action<object, string> LazyLoader { get; set; }

	#endregion
	#region public properties

    public int id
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

    public string tipodato
    {
			get => this._tipodato;
			set
			{
				this._tipodato= value;
				this.OnPropertyChanged("tipodato");
			}
	}

    public bool eslistafija
    {
			get => this._eslistafija;
			set
			{
				this._eslistafija= value;
				this.OnPropertyChanged("eslistafija");
			}
	}

    public virtual ICollection<artatributo> artatributos
    {
			// Each read of a collection goes through LazyLoader.Load with the backing field by
			// ref, without the key check that single-object navigations use.
			get => this.LazyLoader.Load(this, ref this._artatributos);
			set => this._artatributos = value;
	}

    public virtual ICollection<artopcionesvalortipoatributo> artopcionesvalortipoatributos
    {
			get => this.LazyLoader.Load(this, ref this._artopcionesvalortipoatributos);
			set => this._artopcionesvalortipoatributos = value;
	}

    public virtual empresa empresa
    {
			// The cached empresa id (int?) is compared with empresaID (int). The setter stores the
			// object without updating empresaID or raising a notification.
			get => this.ShoudLoadNavigationProperty<int?, int>(this._empresa?.id, this.empresaID) ? this.LazyLoader.Load(this, ref this._empresa) : this._empresa;
			set => this._empresa = value;
	}


	#endregion
}
