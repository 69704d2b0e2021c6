/*
 * Keeps one fpago row as a bindable object that a loader delegate can fill on demand. Each scalar
 * property stores its backing field and raises a change notification named after itself. Each
 * collection navigation passes its field to the loader's Load extension on every read. Each
 * reference navigation first compares the cached object's key with its foreign-key property and
 * only then loads. The parameterless constructor puts an empty HashSet in every collection, and
 * the constructor taking a loader runs it first, then stores the delegate the getters depend on.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;


namespace ERP.Entities
{
  public class fpago: BindableBase
  {

	/// <summary>
	/// Chains to the parameterless constructor first, so every collection field already holds an
	/// empty HashSet before the delegate is stored.
	/// </summary>
	public fpago(Action<object,string> lazyLoader):this()
		{
			this.LazyLoader = lazyLoader;
		}
		/// <summary>
		/// Set only by the constructor that takes a loader; an instance built with the
		/// parameterless constructor keeps it null, and every navigation getter below passes it to
		/// Load.
		/// </summary>
		private Action<object, string> LazyLoader { get; set; }
		private string _codigo;
		public string codigo
		{
			get { return _codigo; }
			set
			{
				_codigo = value;
				// Every scalar setter follows this shape: store the field, then raise the
				// notification with the literal property name, so renaming a property means
				// changing its string as well. The notification fires on every assignment,
				// including when the new value equals the old one.
				OnPropertyChanged("codigo");
			}
		}

		private string _detalle;
		public string detalle
		{
			get { return _detalle; }
			set
			{
				_detalle = value;
				OnPropertyChanged("detalle");
			}
		}

		private string _cuentaID;
		public string cuentaID
		{
			get { return _cuentaID; }
			set
			{
				_cuentaID = value;
				OnPropertyChanged("cuentaID");
			}
		}

		private bool _enfacompra;
		public bool enfacompra
		{
			get { return _enfacompra; }
			set
			{
				_enfacompra = value;
				OnPropertyChanged("enfacompra");
			}
		}

		private bool _enfaventa;
		public bool enfaventa
		{
			get { return _enfaventa; }
			set
			{
				_enfaventa = value;
				OnPropertyChanged("enfaventa");
			}
		}

		private bool _enfapos;
		public bool enfapos
		{
			get { return _enfapos; }
			set
			{
				_enfapos = value;
				OnPropertyChanged("enfapos");
			}
		}

		private bool _enrbopag;
		public bool enrbopag
		{
			get { return _enrbopag; }
			set
			{
				_enrbopag = value;
				OnPropertyChanged("enrbopag");
			}
		}

		private bool _encompegr;
		public bool encompegr
		{
			get { return _encompegr; }
			set
			{
				_encompegr = value;
				OnPropertyChanged("encompegr");
			}
		}

		/// <summary>
		/// The setter keeps the array reference it is given, so changing that array's elements
		/// later raises no notification.
		/// </summary>
		private byte[] _versionfila;
		public byte[] versionfila
		{
			get { return _versionfila; }
			set
			{
				_versionfila = value;
				OnPropertyChanged("versionfila");
			}
		}

		private string _creadopor;
		public string creadopor
		{
			get { return _creadopor; }
			set
			{
				_creadopor = value;
				OnPropertyChanged("creadopor");
			}
		}

		private DateTime? _fcreo;
		public DateTime? fcreo
		{
			get { return _fcreo; }
			set
			{
				_fcreo = value;
				OnPropertyChanged("fcreo");
			}
		}

		private string _modifipor;
		public string modifipor
		{
			get { return _modifipor; }
			set
			{
				_modifipor = value;
				OnPropertyChanged("modifipor");
			}
		}

		private DateTime? _fupdate;
		public DateTime? fupdate
		{
			get { return _fupdate; }
			set
			{
				_fupdate = value;
				OnPropertyChanged("fupdate");
			}
		}

		private int? _tipopago;
		public int? tipopago
		{
			get { return _tipopago; }
			set
			{
				_tipopago = value;
				OnPropertyChanged("tipopago");
			}
		}

		private string _terceroID;
		public string terceroID
		{
			get { return _terceroID; }
			set
			{
				_terceroID = value;
				OnPropertyChanged("terceroID");
			}
		}

		private bool _enpedido;
		public bool enpedido
		{
			get { return _enpedido; }
			set
			{
				_enpedido = value;
				OnPropertyChanged("enpedido");
			}
		}

		private bool _ennotadebitocxc;
		public bool ennotadebitocxc
		{
			get { return _ennotadebitocxc; }
			set
			{
				_ennotadebitocxc = value;
				OnPropertyChanged("ennotadebitocxc");
			}
		}

		private bool _ennotacreditocxp;
		public bool ennotacreditocxp
		{
			get { return _ennotacreditocxp; }
			set
			{
				_ennotacreditocxp = value;
				OnPropertyChanged("ennotacreditocxp");
			}
		}

		/// <summary>
		/// Non-nullable, so a new instance starts at 0; the empresa getter compares this value with
		/// the cached empresa's id.
		/// </summary>
		private int _empresaID;
		public int empresaID
		{
			get { return _empresaID; }
			set
			{
				_empresaID = value;
				OnPropertyChanged("empresaID");
			}
		}

		private int _tipo;
		public int tipo
		{
			get { return _tipo; }
			set
			{
				_tipo = value;
				OnPropertyChanged("tipo");
			}
		}

		private string _redondefectictagastoID;
		public string redondefectictagastoID
		{
			get { return _redondefectictagastoID; }
			set
			{
				_redondefectictagastoID = value;
				OnPropertyChanged("redondefectictagastoID");
			}
		}

		private string _redondefectimetodo;
		public string redondefectimetodo
		{
			get { return _redondefectimetodo; }
			set
			{
				_redondefectimetodo = value;
				OnPropertyChanged("redondefectimetodo");
			}
		}

		private decimal _redondefectifactor;
		public decimal redondefectifactor
		{
			get { return _redondefectifactor; }
			set
			{
				_redondefectifactor = value;
				OnPropertyChanged("redondefectifactor");
			}
		}

		private string _redondefectifpagoID;
		public string redondefectifpagoID
		{
			get { return _redondefectifpagoID; }
			set
			{
				_redondefectifpagoID = value;
				OnPropertyChanged("redondefectifpagoID");
			}
		}

		private string _filtrofaventatipodocsid;
		public string filtrofaventatipodocsid
		{
			get { return _filtrofaventatipodocsid; }
			set
			{
				_filtrofaventatipodocsid = value;
				OnPropertyChanged("filtrofaventatipodocsid");
			}
		}

		private string _filtrofapostipodocsid;
		public string filtrofapostipodocsid
		{
			get { return _filtrofapostipodocsid; }
			set
			{
				_filtrofapostipodocsid = value;
				OnPropertyChanged("filtrofapostipodocsid");
			}
		}

		private string _filtropedidoventatipodocsid;
		public string filtropedidoventatipodocsid
		{
			get { return _filtropedidoventatipodocsid; }
			set
			{
				_filtropedidoventatipodocsid = value;
				OnPropertyChanged("filtropedidoventatipodocsid");
			}
		}

		private string _filtrofacompratipodocsid;
		public string filtrofacompratipodocsid
		{
			get { return _filtrofacompratipodocsid; }
			set
			{
				_filtrofacompratipodocsid = value;
				OnPropertyChanged("filtrofacompratipodocsid");
			}
		}

		private string _filtrorbopagtipodocsid;
		public string filtrorbopagtipodocsid
		{
			get { return _filtrorbopagtipodocsid; }
			set
			{
				_filtrorbopagtipodocsid = value;
				OnPropertyChanged("filtrorbopagtipodocsid");
			}
		}

		private string _filtrocompegrtipodocsid;
		public string filtrocompegrtipodocsid
		{
			get { return _filtrocompegrtipodocsid; }
			set
			{
				_filtrocompegrtipodocsid = value;
				OnPropertyChanged("filtrocompegrtipodocsid");
			}
		}

		private string _filtronotadbcxctipodocsid;
		public string filtronotadbcxctipodocsid
		{
			get { return _filtronotadbcxctipodocsid; }
			set
			{
				_filtronotadbcxctipodocsid = value;
				OnPropertyChanged("filtronotadbcxctipodocsid");
			}
		}

		private string _filtronotacrcxptipodocsid;
		public string filtronotacrcxptipodocsid
		{
			get { return _filtronotacrcxptipodocsid; }
			set
			{
				_filtronotacrcxptipodocsid = value;
				OnPropertyChanged("filtronotacrcxptipodocsid");
			}
		}
		/// <summary>
		/// Collection navigations hand their backing field by ref to Load on every read, with no
		/// key check, so whatever Load leaves in the field is what the next read starts from. The
		/// setters assign the field directly and raise no notification.
		/// </summary>
		private ICollection<condicionpromo> _condicionpromos;
		public virtual ICollection<condicionpromo> condicionpromos
		{
			get => LazyLoader.Load(this, ref _condicionpromos);
			set { _condicionpromos = value; }
		}
		private ICollection<condipago> _condipagos;
		public virtual ICollection<condipago> condipagos
		{
			get => LazyLoader.Load(this, ref _condipagos);
			set { _condipagos = value; }
		}
		/// <summary>
		/// Holds instances of this same fpago type; like the other collections it starts as an
		/// empty set from the parameterless constructor.
		/// </summary>
		private ICollection<fpago> _fpagos;
		public virtual ICollection<fpago> fpagos
		{
			get => LazyLoader.Load(this, ref _fpagos);
			set { _fpagos = value; }
		}
		private ICollection<gruporestricvend> _gruporestricvend;
		public virtual ICollection<gruporestricvend> gruporestricvend
		{
			get => LazyLoader.Load(this, ref _gruporestricvend);
			set { _gruporestricvend = value; }
		}
		private ICollection<itfpago_aux> _itfpago_aux;
		public virtual ICollection<itfpago_aux> itfpago_aux
		{
			get => LazyLoader.Load(this, ref _itfpago_aux);
			set { _itfpago_aux = value; }
		}
		private ICollection<itfpago> _itfpagos;
		public virtual ICollection<itfpago> itfpagos
		{
			get => LazyLoader.Load(this, ref _itfpagos);
			set { _itfpagos = value; }
		}
		private ICollection<regla> _reglas;
		public virtual ICollection<regla> reglas
		{
			get => LazyLoader.Load(this, ref _reglas);
			set { _reglas = value; }
		}
		/// <summary>
		/// Two tipodoc collections with their own fields, so each is initialised and passed to Load
		/// independently of the other.
		/// </summary>
		private ICollection<tipodoc> _tipodocs_fpagoexcluID;
		public virtual ICollection<tipodoc> tipodocs_fpagoexcluID
		{
			get => LazyLoader.Load(this, ref _tipodocs_fpagoexcluID);
			set { _tipodocs_fpagoexcluID = value; }
		}
		private ICollection<tipodoc> _tipodocs_fpagoID;
		public virtual ICollection<tipodoc> tipodocs_fpagoID
		{
			get => LazyLoader.Load(this, ref _tipodocs_fpagoID);
			set { _tipodocs_fpagoID = value; }
		}
		private ICollection<turnocaja> _turnocajas;
		public virtual ICollection<turnocaja> turnocajas
		{
			get => LazyLoader.Load(this, ref _turnocajas);
			set { _turnocajas = value; }
		}

		/// <summary>
		/// Reference navigations check the cached object's key against the foreign key property
		/// before deciding. When the helper returns false the cached object is returned as is.
		/// Otherwise the loader is asked to fill the field.
		/// </summary>
		private cuenta _cuenta;
		public virtual cuenta cuenta
		{
			get
			{
				// Passes the cached cuenta's codigo, or null when nothing is cached, together with
				// cuentaID. Reassigning cuentaID leaves _cuenta in place, so only this comparison
				// on the next read links the two.
				if (!ShoudLoadNavigationProperty<string,string>(this._cuenta?.codigo,this.cuentaID))
					return this._cuenta;
				return LazyLoader.Load(this, ref _cuenta);
			}
			// Reference setters store the object without touching the matching key property or
			// raising a notification, so the key and the cached object can disagree until the key
			// is set too.
			set => this._cuenta = value;
		}
		private cuenta _redondefectictagasto;
		public virtual cuenta redondefectictagasto
		{
			get
			{
				// Same check as cuenta but against redondefectictagastoID; both navigations are of
				// type cuenta yet keep separate fields, so loading one never fills the other.
				if (!ShoudLoadNavigationProperty<string,string>(this._redondefectictagasto?.codigo,this.redondefectictagastoID))
					return this._redondefectictagasto;
				return LazyLoader.Load(this, ref _redondefectictagasto);
			}
			set => this._redondefectictagasto = value;
		}
		private empresa _empresa;
		public virtual empresa empresa
		{
			get
			{
				// The cached id is int?, so a missing empresa gives null, which is compared with
				// the non-nullable empresaID; on a fresh instance that is null against 0.
				if (!ShoudLoadNavigationProperty<int?,int>(this._empresa?.id,this.empresaID))
					return this._empresa;
				return LazyLoader.Load(this, ref _empresa);
			}
			set => this._empresa = value;
		}
		private fpago _redondefectifpago;
		public virtual fpago redondefectifpago
		{
			get
			{
				// The target is another fpago, matched by its codigo against redondefectifpagoID.
				if (!ShoudLoadNavigationProperty<string,string>(this._redondefectifpago?.codigo,this.redondefectifpagoID))
					return this._redondefectifpago;
				return LazyLoader.Load(this, ref _redondefectifpago);
			}
			set => _redondefectifpago = value;
		}
		private tercero _tercero;
		public virtual tercero tercero
		{
			get
			{
				// Unlike the cuenta and fpago navigations, tercero is matched on its id rather
				// than a codigo.
				if (!ShoudLoadNavigationProperty<string,string>(this._tercero?.id,this.terceroID))
					return this._tercero;
				return LazyLoader.Load(this, ref _tercero);
			}
			set => _tercero = value;
		}
		/// <summary>
		/// Fills every collection with an empty HashSet through the setters, so a new instance
		/// never has a null collection field; no notifications fire here because the collection
		/// setters do not call OnPropertyChanged.
		/// </summary>
		public fpago()
		{
			this.condicionpromos = new HashSet<condicionpromo>();
			this.condipagos = new HashSet<condipago>();
			this.fpagos = new HashSet<fpago>();
			this.gruporestricvend = new HashSet<gruporestricvend>();
			this.itfpagos = new HashSet<itfpago>();
			this.itfpago_aux = new HashSet<itfpago_aux>();
			this.reglas = new HashSet<regla>();
			this.tipodocs_fpagoexcluID = new HashSet<tipodoc>();
			this.tipodocs_fpagoID = new HashSet<tipodoc>();
			this.turnocajas = new HashSet<turnocaja>();
		}

		public override string ToString()
		{
			// Joins detalle, two spaces and cuentaID in parentheses; for detalle "Caja" and
			// cuentaID "1105" the result is "Caja  (1105)". A null part becomes empty text, so
			// with both null the result is "  ()".
			return this.detalle + "  (" + this.cuentaID + ")";
		}
	}
}
