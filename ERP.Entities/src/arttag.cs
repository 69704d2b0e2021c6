/*
 * Entity for an arttag owned by an empresa, with scalar properties that raise BindableBase change
 * notifications. The empresa navigation is fetched through LazyLoader.Load when
 * ShoudLoadNavigationProperty says the cached object does not fit empresaID. articuloarttags holds
 * the linked articuloarttag rows.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;

namespace ERP.Entities;

public class arttag: Fennetix.Common.Core.BindableBase
{
	private int _id;

    private int _empresaID;

    private string _nombre;

    private DateTime? _fupdate;

    private ICollection<articuloarttag> _articuloarttags;

    private empresa _empresa;

    #region public definitions

	public arttag()
    {
        // Seeds an empty HashSet through the property setter, so the field is non-null from
        // construction.
        articuloarttags = new HashSet<articuloarttag>();
    }

	public arttag(System.Action<object, string> lazyLoader) : this()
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

    public DateTime? fupdate
    {
			get => this._fupdate;
			set
			{
				this._fupdate= value;
				this.OnPropertyChanged("fupdate");
			}
	}

    public virtual ICollection<articuloarttag> articuloarttags
    {
			// Unlike the single-object navigation, the collection getter calls LazyLoader.Load on
			// every read, with no key check.
			get => this.LazyLoader.Load(this, ref this._articuloarttags);
			set => this._articuloarttags = value;
	}

    public virtual empresa empresa
    {
			get => this.ShoudLoadNavigationProperty<int?, int>(this._empresa?.id, this.empresaID) ? this.LazyLoader.Load(this, ref this._empresa) : this._empresa;
			set => this._empresa = value;
	}


	#endregion
}
