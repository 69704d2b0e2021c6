/*
 * Keeps one grupo row as a bindable object using the same pattern as fpago: scalar setters store
 * and notify, collection navigations go through the loader delegate on every read, and reference
 * navigations compare keys before loading. The grupos collection is treated as this group's
 * children, and GetHijosIds walks it recursively to gather codes down the tree. The parameterless
 * constructor gives every collection an empty HashSet; the loader constructor runs it first and
 * then stores the delegate.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
  public class grupo: BindableBase
  {

	/// <summary>
	/// Chains to the parameterless constructor, so all collections exist before the delegate is
	/// set.
	/// </summary>
	public grupo(Action<object,string> lazyLoader):this()
		{
			this.LazyLoader = lazyLoader;
		}
	/// <summary>
	/// Stays null when the parameterless constructor is used; every navigation getter passes it to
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
				OnPropertyChanged("codigo");
			}
		}

		private string _nombre;
		public string nombre
		{
			get { return _nombre; }
			set
			{
				_nombre = value;
				OnPropertyChanged("nombre");
			}
		}

		/// <summary>
		/// Holds the parent's codigo as a string; the grupo_grupopadre getter compares it with the
		/// cached parent's codigo.
		/// </summary>
		private string _grupopadre;
		public string grupopadre
		{
			get { return _grupopadre; }
			set
			{
				_grupopadre = value;
				OnPropertyChanged("grupopadre");
			}
		}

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

		private bool _nopermitedescuentos;
		public bool nopermitedescuentos
		{
			get { return _nopermitedescuentos; }
			set
			{
				_nopermitedescuentos = value;
				OnPropertyChanged("nopermitedescuentos");
			}
		}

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

		private bool _nodispventa;
		public bool nodispventa
		{
			get { return _nodispventa; }
			set
			{
				_nodispventa = value;
				OnPropertyChanged("nodispventa");
			}
		}
		private ICollection<articulo> _articulos;
		public virtual ICollection<articulo> articulos
		{
			get => LazyLoader.Load(this, ref _articulos);
			set { _articulos = value; }
		}
		private ICollection<artsmodelopre> _artsmodelopres;
		public virtual ICollection<artsmodelopre> artsmodelopres
		{
			get => LazyLoader.Load(this, ref _artsmodelopres);
			set { _artsmodelopres = value; }
		}
		private ICollection<artspromo> _artspromos;
		public virtual ICollection<artspromo> artspromos
		{
			get => LazyLoader.Load(this, ref _artspromos);
			set { _artspromos = value; }
		}
		/// <summary>
		/// Read by GethijosIdsRecur as each group's children, so every level of a walk goes through
		/// Load for that group's collection.
		/// </summary>
		private ICollection<grupo> _grupos;
		public virtual ICollection<grupo> grupos
		{
			get => LazyLoader.Load(this, ref _grupos);
			set { _grupos = value; }
		}
		private ICollection<gruporestricvend> _gruporestricvend;
		public virtual ICollection<gruporestricvend> gruporestricvend
		{
			get => LazyLoader.Load(this, ref _gruporestricvend);
			set { _gruporestricvend = value; }
		}
		private ICollection<metaitem> _metaitems;
		public virtual ICollection<metaitem> metaitems
		{
			get => LazyLoader.Load(this, ref _metaitems);
			set { _metaitems = value; }
		}
		private ICollection<presentacionpredef> _presentacionpredef;
		public virtual ICollection<presentacionpredef> presentacionpredef
		{
			get => LazyLoader.Load(this, ref _presentacionpredef);
			set { _presentacionpredef = value; }
		}
		private ICollection<reglaart> _reglaarts;
		public virtual ICollection<reglaart> reglaarts
		{
			get => LazyLoader.Load(this, ref _reglaarts);
			set { _reglaarts = value; }
		}
		private ICollection<reglapuntos> _reglapuntos;
		public virtual ICollection<reglapuntos> reglapuntos
		{
			get => LazyLoader.Load(this, ref _reglapuntos);
			set { _reglapuntos = value; }
		}

		private empresa _empresa;
		public virtual empresa empresa
		{
			get
			{
				// The cached id is int?, null when no empresa is cached, and is compared with the
				// non-nullable empresaID.
				if (!ShoudLoadNavigationProperty<int?,int>(this._empresa?.id,this.empresaID))
					return this._empresa;
				return LazyLoader.Load(this, ref this._empresa);
			}
			set => this._empresa = value;
		}
		/// <summary>
		/// The cached parent is reused only while its codigo matches grupopadre. After grupopadre
		/// changes, the next read goes back to the loader.
		/// </summary>
		private grupo _grupo_grupopadre;
		public virtual grupo grupo_grupopadre
		{
			get
			{
				if (!ShoudLoadNavigationProperty<string,string>(this._grupo_grupopadre?.codigo,this.grupopadre))
					return this._grupo_grupopadre;
				return LazyLoader.Load(this, ref this._grupo_grupopadre);
			}
			set => this._grupo_grupopadre = value;
		}
		public grupo()
		{
			this.articulos = new HashSet<articulo>();
			this.artsmodelopres = new HashSet<artsmodelopre>();
			this.artspromos = new HashSet<artspromo>();
			this.grupos = new HashSet<grupo>();
			this.gruporestricvend = new HashSet<gruporestricvend>();
			this.metaitems = new HashSet<metaitem>();
			this.presentacionpredef = new HashSet<presentacionpredef>();
			this.reglaarts = new HashSet<reglaart>();
			this.reglapuntos = new HashSet<reglapuntos>();
		}

		/// <summary>
		/// A plain auto property: unlike the fields above, assigning it raises no notification, and
		/// it starts null.
		/// </summary>
		public List<string> JerarqIds { get;  set; }

		public override string ToString()
		{
			return codigo + " - " + nombre;
		}
		/// <summary>
		/// Returns this group's own codigo first, then every descendant's, in depth-first
		/// pre-order. For A with children B and C, and D under B, the result is A, B, D, C, with
		/// sibling order set by how each grupos collection enumerates.
		/// </summary>
		public List<string> GetHijosIds()
		{
			var ret = new List<string>();
			GethijosIdsRecur(ret,this);
			return ret;
		}
		/// <summary>
		/// Adds g's codigo before recursing into g.grupos, so a parent always comes before its
		/// descendants. A code reached twice is added twice, and a group that is its own descendant
		/// keeps recursing without end.
		/// </summary>
		private void GethijosIdsRecur(List<string> lis, grupo g)
		{
			lis.Add(g.codigo);
			foreach (var item in g.grupos)
			{
				this.GethijosIdsRecur(lis, item);
			}
		}
  }
}
