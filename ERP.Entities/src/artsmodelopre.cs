using ERP.Entities.Extensions;

namespace ERP.Entities;

public class artsmodelopre: Fennetix.Common.Core.BindableBase
{
	private int _id;

    private int _modelopreID;

    private decimal _factor;

    private string _articuloID;

    private string _grupoID;

    private string _lineaID;

    private string _marcaID;

    private string _bodegaID;

    private string _listprecioID;

    private bool _excluir;

    private decimal _factor2;

    private int? _areadatosID;

    private bool _tomarputilidadprecio;

    private areadatos _areadatos;

    private articulo _articulo;

    private bodega _bodega;

    private grupo _grupo;

    private linea _linea;

    private listprecio _listprecio;

    private marca _marca;

    private modeloprecio _modeloprecio;

    #region public definitions

	public artsmodelopre()
    {
    }

	/// <summary>
	/// Only this constructor assigns LazyLoader; an object made with the parameterless constructor
	/// leaves it null.
	/// </summary>
	public artsmodelopre(System.Action<object, string> lazyLoader) : this()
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

    public int modelopreID
    {
			get => this._modelopreID;
			set
			{
				this._modelopreID= value;
				this.OnPropertyChanged("modelopreID");
			}
	}

    public decimal factor
    {
			get => this._factor;
			set
			{
				this._factor= value;
				this.OnPropertyChanged("factor");
			}
	}

    public string articuloID
    {
			get => this._articuloID;
			set
			{
				this._articuloID= value;
				this.debeReconstruirTodosArts = true;
				this.OnPropertyChanged("articuloID");
			}
	}

    public string grupoID
    {
			get => this._grupoID;
			set
			{
				this._grupoID= value;
				this.debeReconstruirTodosArts = true;
				this.OnPropertyChanged("grupoID");
			}
	}

    public string lineaID
    {
			get => this._lineaID;
			set
			{
				this._lineaID= value;
				this.debeReconstruirTodosArts = true;
				this.OnPropertyChanged("lineaID");
			}
	}

    public string marcaID
    {
			get => this._marcaID;
			set
			{
				this._marcaID= value;
				this.debeReconstruirTodosArts = true;
				this.OnPropertyChanged("marcaID");
			}
	}

    public string bodegaID
    {
			get => this._bodegaID;
			set
			{
				this._bodegaID= value;
				this.debeReconstruirTodosArts = true;
				this.OnPropertyChanged("bodegaID");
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

    public bool excluir
    {
			get => this._excluir;
			set
			{
				this._excluir= value;
				this.OnPropertyChanged("excluir");
			}
	}

    public decimal factor2
    {
			get => this._factor2;
			set
			{
				this._factor2= value;
				this.OnPropertyChanged("factor2");
			}
	}

    public int? areadatosID
    {
			get => this._areadatosID;
			set
			{
				this._areadatosID= value;
				this.OnPropertyChanged("areadatosID");
			}
	}

    public bool tomarputilidadprecio
    {
			get => this._tomarputilidadprecio;
			set
			{
				this._tomarputilidadprecio= value;
				this.OnPropertyChanged("tomarputilidadprecio");
			}
	}

    public virtual areadatos areadatos
    {
			// The key pair compared is the cached object's id and areadatosID, both int?. The
			// setter only stores the object: it raises no change notification and leaves
			// areadatosID unchanged.
			get => this.ShoudLoadNavigationProperty<int?, int?>(this._areadatos?.id, this.areadatosID) ? this.LazyLoader.Load(this, ref this._areadatos) : this._areadatos;
			set => this._areadatos = value;
	}

    public virtual articulo articulo
    {
			// Related records with string keys are matched on their codigo; bodega, grupo, linea,
			// listprecio and marca follow the same pattern.
			get => this.ShoudLoadNavigationProperty<string, string>(this._articulo?.codigo, this.articuloID) ? this.LazyLoader.Load(this, ref this._articulo) : this._articulo;
			set => this._articulo = value;
	}

    public virtual bodega bodega
    {
			get => this.ShoudLoadNavigationProperty<string, string>(this._bodega?.codigo, this.bodegaID) ? this.LazyLoader.Load(this, ref this._bodega) : this._bodega;
			set => this._bodega = value;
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

    public virtual modeloprecio modeloprecio
    {
			// The cached id is int? while modelopreID is a plain int, hence the two different type
			// arguments.
			get => this.ShoudLoadNavigationProperty<int?, int>(this._modeloprecio?.id, this.modelopreID) ? this.LazyLoader.Load(this, ref this._modeloprecio) : this._modeloprecio;
			set => this._modeloprecio = value;
	}


	#endregion

	public bool TodosLosArts()
	{
		// The result is cached in _TodosLosArts and recomputed only while debeReconstruirTodosArts
		// is true. The setters of lineaID, grupoID, marcaID, articuloID and bodegaID set the flag
		// back to true.
		if (debeReconstruirTodosArts)
		{
			// Clearing the flag first makes later calls reuse _TodosLosArts until one of the five
			// key setters sets it again.
			debeReconstruirTodosArts = false;
			// Starts from true and turns false on any non-empty key. For example, lineaID null and
			// grupoID "G1" gives false, and all five keys null or "" gives true.
			_TodosLosArts = true;
			if (!string.IsNullOrEmpty(lineaID)) _TodosLosArts = false;
			if (!string.IsNullOrEmpty(grupoID)) _TodosLosArts = false;
			if (!string.IsNullOrEmpty(marcaID)) _TodosLosArts = false;
			if (!string.IsNullOrEmpty(articuloID)) _TodosLosArts = false;
			if (!string.IsNullOrEmpty(bodegaID)) _TodosLosArts = false;
		}
		return _TodosLosArts;
	}
    private bool debeReconstruirTodosArts = true;

    private bool _TodosLosArts = true;
}
