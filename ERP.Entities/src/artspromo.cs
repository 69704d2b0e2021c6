using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Entities.Extensions;

namespace ERP.Entities;

public class artspromo: Fennetix.Common.Core.BindableBase
{
	private int _id;

    private int _promocionID;

    private string _articuloID;

    private string _grupoID;

    private string _lineaID;

    private string _proveedorID;

    private string _marcaID;

    private string _bodegaID;

    private bool _excluir;

    private decimal _cantidad;

    private string _listprecioID;

    private int _empresaID;

    private long _articulobasevarianteID;

    private string _creadopor;

    private DateTime? _fcreo;

    private string _modifipor;

    private DateTime? _fupdate;

    private bool _solopresentacionbase;

    private int? _presentacionID;

    private articulo _articulo;

    private articulobase _articulobase;

    private bodega _bodega;

    private empresa _empresa;

    private grupo _grupo;

    private linea _linea;

    private listprecio _listprecio;

    private marca _marca;

    private presentacion _presentacion;

    private promocion _promocion;

    private tercero _tercero;

    #region public definitions

	public artspromo()
    {
    }

	/// <summary>
	/// Only this constructor assigns LazyLoader; the parameterless constructor leaves it null.
	/// </summary>
	public artspromo(System.Action<object, string> lazyLoader) : this()
    {
        LazyLoader = lazyLoader;
    }

    #endregion
	/// <summary>
	/// Has the same text that ToString writes as a literal when no key is set.
	/// </summary>
	public const string strTodos = "Todos";

    /// <summary>
    /// Cached result of ToString; it is null until the first call.
    /// </summary>
    private string strRepresentativa;

    /// <summary>
    /// Defaults to false, so on the first call only the null strRepresentativa forces a build;
    /// after that, OnPropertyChanged sets it to true.
    /// </summary>
    private bool debeRecontruirstr;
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

    public int promocionID
    {
			get => this._promocionID;
			set
			{
				this._promocionID= value;
				this.OnPropertyChanged("promocionID");
			}
	}

    public string articuloID
    {
			get => this._articuloID;
			set
			{
				this._articuloID= value;
				this.OnPropertyChanged("articuloID");
			}
	}

    public string grupoID
    {
			get => this._grupoID;
			set
			{
				this._grupoID= value;
				this.OnPropertyChanged("grupoID");
			}
	}

    public string lineaID
    {
			get => this._lineaID;
			set
			{
				this._lineaID= value;
				this.OnPropertyChanged("lineaID");
			}
	}

    public string proveedorID
    {
			get => this._proveedorID;
			set
			{
				this._proveedorID= value;
				this.OnPropertyChanged("proveedorID");
			}
	}

    public string marcaID
    {
			get => this._marcaID;
			set
			{
				this._marcaID= value;
				this.OnPropertyChanged("marcaID");
			}
	}

    public string bodegaID
    {
			get => this._bodegaID;
			set
			{
				this._bodegaID= value;
				this.OnPropertyChanged("bodegaID");
			}
	}

    public bool excluir
    {
			get => this._excluir;
			set
			{
				this._excluir= value;
				this.OnPropertyChanged("excluir");
			}
	}

    public decimal cantidad
    {
			get => this._cantidad;
			set
			{
				this._cantidad= value;
				this.OnPropertyChanged("cantidad");
			}
	}

    public string listprecioID
    {
			get => this._listprecioID;
			set
			{
				this._listprecioID= value;
				this.OnPropertyChanged("listprecioID");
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

    public long articulobasevarianteID
    {
			get => this._articulobasevarianteID;
			set
			{
				this._articulobasevarianteID= value;
				this.OnPropertyChanged("articulobasevarianteID");
			}
	}

    public string creadopor
    {
			get => this._creadopor;
			set
			{
				this._creadopor= value;
				this.OnPropertyChanged("creadopor");
			}
	}

    public DateTime? fcreo
    {
			get => this._fcreo;
			set
			{
				this._fcreo= value;
				this.OnPropertyChanged("fcreo");
			}
	}

    public string modifipor
    {
			get => this._modifipor;
			set
			{
				this._modifipor= value;
				this.OnPropertyChanged("modifipor");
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

    public bool solopresentacionbase
    {
			get => this._solopresentacionbase;
			set
			{
				this._solopresentacionbase= value;
				this.OnPropertyChanged("solopresentacionbase");
			}
	}

    public int? presentacionID
    {
			get => this._presentacionID;
			set
			{
				this._presentacionID= value;
				this.OnPropertyChanged("presentacionID");
			}
	}

    public virtual articulo articulo
    {
			get => this.ShoudLoadNavigationProperty<string, string>(this._articulo?.codigo, this.articuloID) ? this.LazyLoader.Load(this, ref this._articulo) : this._articulo;
			set => this._articulo = value;
	}

    public virtual articulobase articulobase
    {
			// The variant is matched by articulobase.id, a long, against articulobasevarianteID.
			get => this.ShoudLoadNavigationProperty<long?, long>(this._articulobase?.id, this.articulobasevarianteID) ? this.LazyLoader.Load(this, ref this._articulobase) : this._articulobase;
			set => this._articulobase = value;
	}

    public virtual bodega bodega
    {
			get => this.ShoudLoadNavigationProperty<string, string>(this._bodega?.codigo, this.bodegaID) ? this.LazyLoader.Load(this, ref this._bodega) : this._bodega;
			set => this._bodega = value;
	}

    public virtual empresa empresa
    {
			get => this.ShoudLoadNavigationProperty<int?, int>(this._empresa?.id, this.empresaID) ? this.LazyLoader.Load(this, ref this._empresa) : this._empresa;
			set => this._empresa = value;
	}

    public virtual grupo grupo
    {
			get => this.ShoudLoadNavigationProperty<string, string>(this._grupo?.codigo, this.grupoID) ? this.LazyLoader.Load(this, ref this._grupo) : this._grupo;
			set => this._grupo = value;
	}

    public virtual linea linea
    {
			get => this.ShoudLoadNavigationProperty<string, string>(this._linea?.codigo, this.lineaID) ? this.LazyLoader.Load(this, ref this._linea) : this._linea;
			set => this._linea = value;
	}

    public virtual listprecio listprecio
    {
			get => this.ShoudLoadNavigationProperty<string, string>(this._listprecio?.codigo, this.listprecioID) ? this.LazyLoader.Load(this, ref this._listprecio) : this._listprecio;
			set => this._listprecio = value;
	}

    public virtual marca marca
    {
			get => this.ShoudLoadNavigationProperty<string, string>(this._marca?.codigo, this.marcaID) ? this.LazyLoader.Load(this, ref this._marca) : this._marca;
			set => this._marca = value;
	}

    public virtual presentacion presentacion
    {
			get => this.ShoudLoadNavigationProperty<int?, int?>(this._presentacion?.id, this.presentacionID) ? this.LazyLoader.Load(this, ref this._presentacion) : this._presentacion;
			set => this._presentacion = value;
	}

    public virtual promocion promocion
    {
			get => this.ShoudLoadNavigationProperty<int?, int>(this._promocion?.id, this.promocionID) ? this.LazyLoader.Load(this, ref this._promocion) : this._promocion;
			set => this._promocion = value;
	}

    public virtual tercero tercero
    {
			// The tercero is matched by its id against proveedorID.
			get => this.ShoudLoadNavigationProperty<string, string>(this._tercero?.id, this.proveedorID) ? this.LazyLoader.Load(this, ref this._tercero) : this._tercero;
			set => this._tercero = value;
	}


	#endregion
	/// <summary>
	/// Every scalar setter calls this method, so changing any of them, even id or fupdate, marks
	/// both caches for rebuild. The base notification is raised before the flags are set.
	/// </summary>
	protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propname = null)
	{
		base.OnPropertyChanged(propname);
		debeRecontruirstr = true;
		debeReconstruirTodosArts= true;
	}

	/// <summary>
	/// Treats null and "" the same. Every key check in this class uses it, so an empty key means
	/// that filter is off.
	/// </summary>
	private bool EsNull(string str)
	{
		return string.IsNullOrEmpty(str);
	}

	public override string ToString()
	{
		// The cached text is reused only when it is non-empty and no property has changed since it
		// was built.
		if (EsNull(strRepresentativa) == false && debeRecontruirstr == false)
		{
			return strRepresentativa;
		}

		// Cleared before the build so the next call returns the new text unless a setter runs in
		// between.
		debeRecontruirstr = false;
		List<string> list = new List<string>();
		if (EsNull(lineaID) == false)
		{
			// Reading the name goes through the navigation property, which may call the lazy
			// loader. A related record that is not loaded shows as empty.
			list.Add("Linea: '" + this.linea?.nombre + "'");
		}
		if (EsNull(grupoID) == false)
		{
			list.Add("Grupo: '" + this.grupo?.nombre + "'");
		}
		if (EsNull(marcaID) == false)
		{
			list.Add("Marca: '" + this.marca?.nombre + "'");
		}
		if (EsNull(articuloID) == false)
		{
			// A set articuloID adds two entries: the article's own ToString and the variant's
			// nombrebusqueda.
			list.Add("Articulo: '" + this.articulo?.ToString() + "'");
			list.Add("Variante: '" + this.articulobase?.nombrebusqueda + "'");
		}
		if (EsNull(proveedorID) == false)
		{
			// Unlike the other entries, the supplier appears as its raw key rather than a loaded
			// name.
			list.Add("Proveedor: '" + proveedorID + "'");
		}
		if (EsNull(bodegaID) == false)
		{
			list.Add("Bodega: '" + this.bodega?.nombre + "'");
		}
		if (EsNull(listprecioID) == false)
		{
			list.Add("Lista de precios: '" + this.listprecio?.nombre + "'");
		}
		if (list.Any())
		{
			// Parts are joined with a comma and two spaces in a fixed order. For example, lineaID
			// and bodegaID set, with names A and B, give Linea: 'A',  Bodega: 'B'.
			strRepresentativa = string.Join(",  ", list);
		}
		else
		{
			strRepresentativa = "Todos";
		}

		if (excluir)
		{
			strRepresentativa = "Excluir: " + strRepresentativa;
		}

		return strRepresentativa;
	}
    public bool debeReconstruirTodosArts = true;
	public bool TodosLosArts()
	{
		// Recomputed only when flagged. The result is true only when all seven keys, proveedorID
		// and listprecioID included, are null or empty.
		if (debeReconstruirTodosArts)
		{
			debeReconstruirTodosArts = false;
			_TodosLosArts = true;
			if (!EsNull(lineaID)) _TodosLosArts = false;
			if (!EsNull(grupoID)) _TodosLosArts = false;
			if (!EsNull(marcaID)) _TodosLosArts = false;
			if (!EsNull(articuloID)) _TodosLosArts = false;
			if (!EsNull(proveedorID)) _TodosLosArts = false;
			if (!EsNull(bodegaID)) _TodosLosArts = false;
			if (!EsNull(listprecioID)) _TodosLosArts = false;
		}
		return _TodosLosArts;
	}
    public bool _TodosLosArts = true;
	/// <summary>
	/// Returns false at the first set key that art or it does not match, and true when every set
	/// key matches, so a row with no keys accepts everything. excluir, cantidad and the
	/// presentacion fields are not checked here.
	/// </summary>
	public bool Validar(articulo art, itart it)
	{
		if (!EsNull(articuloID) && art.codigo != articuloID) return false;
		// The variant check runs only when articuloID is set: the row's articulobasevarianteID
		// must then equal the item's.
		if (!EsNull(articuloID) && articulobasevarianteID != it.articulobasevarianteID) return false;

		// A group filter accepts the article's own group or any id in grupo.GetHijosIds(). Because
		// && short-circuits, the grupo load and GetHijosIds run only when the direct group
		// differs.
		if (!EsNull(grupoID) && art.grupoID != grupoID && !this.grupo.GetHijosIds().Contains(art.grupoID)) return false;
		if (!EsNull(lineaID) && art.lineaID != lineaID) return false;
		if (!EsNull(marcaID) && art.marcaID != marcaID) return false;
		// The supplier filter passes when any entry in art.provarts has this proveedorID.
		if (!EsNull(proveedorID) && !art.provarts.Any(x => x.proveedorID == proveedorID)) return false;
		// The warehouse and price-list keys are compared with the item line it, not with the
		// article.
		if (!EsNull(bodegaID) && bodegaID != it.bodegaID) return false;
		if (!EsNull(listprecioID) && listprecioID != it.listprecioID) return false;
		return true;
	}
}
