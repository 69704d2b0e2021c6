/*
 * Entity for an arttipocaducidad, holding codigo, nombre, a decimal vidautil and three short
 * values: limiteentrada, aviso1 and aviso2. Scalar setters raise BindableBase change
 * notifications. The related articulo rows are read through LazyLoader.Load. empresaID is kept
 * only as a scalar, with no empresa navigation in this class.
 */
using System.Collections.Generic;
using ERP.Entities.Extensions;

namespace ERP.Entities;

public class arttipocaducidad: Fennetix.Common.Core.BindableBase
{
	private int _id;

    private int _empresaID;

    private string _codigo;

    private string _nombre;

    private decimal _vidautil;

    private short _limiteentrada;

    private short _aviso1;

    private short _aviso2;

    private ICollection<articulo> _articulos;

    #region public definitions

	public arttipocaducidad()
    {
        // The articulos collection starts as an empty HashSet assigned through its setter.
        articulos = new HashSet<articulo>();
    }

	public arttipocaducidad(System.Action<object, string> lazyLoader) : this()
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

    public string codigo
    {
			get => this._codigo;
			set
			{
				this._codigo= value;
				this.OnPropertyChanged("codigo");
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

    public decimal vidautil
    {
			get => this._vidautil;
			set
			{
				this._vidautil= value;
				this.OnPropertyChanged("vidautil");
			}
	}

    /// <summary>
    /// Stored as short, so this and the two aviso values range from -32768 to 32767.
    /// </summary>
    public short limiteentrada
    {
			get => this._limiteentrada;
			set
			{
				this._limiteentrada= value;
				this.OnPropertyChanged("limiteentrada");
			}
	}

    public short aviso1
    {
			get => this._aviso1;
			set
			{
				this._aviso1= value;
				this.OnPropertyChanged("aviso1");
			}
	}

    public short aviso2
    {
			get => this._aviso2;
			set
			{
				this._aviso2= value;
				this.OnPropertyChanged("aviso2");
			}
	}

    public virtual ICollection<articulo> articulos
    {
			// Every read calls LazyLoader.Load with the backing field by ref; the setter only
			// replaces the field.
			get => this.LazyLoader.Load(this, ref this._articulos);
			set => this._articulos = value;
	}


	#endregion
}
