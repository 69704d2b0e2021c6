/*
 * Entity for an arttipocatalogo owned by empresaID, with nombre and codigoexterno. Scalar setters
 * raise BindableBase change notifications. The related artcatalogo rows are read lazily through
 * LazyLoader.Load.
 */
using System.Collections.Generic;
using ERP.Entities.Extensions;

namespace ERP.Entities;

public class arttipocatalogo: Fennetix.Common.Core.BindableBase
{
	/// <summary>
	/// The key is a short, so ids range up to 32767.
	/// </summary>
	private short _id;

    private int _empresaID;

    private string _nombre;

    private string _codigoexterno;

    private ICollection<artcatalogo> _artcatalogos;

    #region public definitions

	public arttipocatalogo()
    {
        // Seeds an empty HashSet through the setter so the collection field is set from
        // construction.
        artcatalogos = new HashSet<artcatalogo>();
    }

	public arttipocatalogo(System.Action<object, string> lazyLoader) : this()
    {
        LazyLoader = lazyLoader;
    }

    #endregion
	#region private definitions

	private System.Action<object, string> LazyLoader { get; set; }

	#endregion
	#region public properties

    public short id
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

    public string codigoexterno
    {
			get => this._codigoexterno;
			set
			{
				this._codigoexterno= value;
				this.OnPropertyChanged("codigoexterno");
			}
	}

    public virtual ICollection<artcatalogo> artcatalogos
    {
			get => this.LazyLoader.Load(this, ref this._artcatalogos);
			set => this._artcatalogos = value;
	}


	#endregion
}
