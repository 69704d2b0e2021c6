/*
 * Holds one detail row that links a coddian entry to an account, a tercero, a company and two
 * parammedios rows; every scalar property raises a change notice through OnPropertyChanged when
 * set. Each reference getter passes its cached object's key and the stored foreign key to
 * ShoudLoadNavigationProperty, and when that returns true it returns what LazyLoader.Load gives
 * for the backing field. The loader comes only from the one-argument constructor.
 */
using System;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
	public class formdiandet : global::Fennetix.Common.Core.BindableBase
	{
		/// <summary>
		/// Chains to the empty constructor before it stores the loader for the reference getters.
		/// </summary>
		public formdiandet(global::System.Action<object, string> lazyLoader) : this()
		{
			LazyLoader = lazyLoader;
		}
	
		/// <summary>
		/// Set only by the one-argument constructor; after the empty constructor it stays null, yet
		/// every reference getter still passes it to Load.
		/// </summary>
		private global::System.Action<object, string> LazyLoader{ get; set;	}

		private int _id;
		public int id {
			get => _id;
			set
			{
				_id = value; 
				// The property name is a string literal, so renaming the property means editing
				// this text as well.
				OnPropertyChanged("id");
			}
		}
	
		private int _coddianID;
		public int coddianID {
			get => _coddianID;
			set
			{
				_coddianID = value; 
				OnPropertyChanged("coddianID");
			}
		}
	
		private string _cuentaID;
		public string cuentaID {
			get => _cuentaID;
			set
			{
				_cuentaID = value; 
				OnPropertyChanged("cuentaID");
			}
		}
	
		private string _terceroID;
		public string terceroID {
			get => _terceroID;
			set
			{
				_terceroID = value; 
				OnPropertyChanged("terceroID");
			}
		}
	
		private int? _naturalezaID;
		/// <summary>
		/// Nullable, unlike coddianID and empresaID, so a row can have no naturaleza; a null key is
		/// still passed to ShoudLoadNavigationProperty.
		/// </summary>
		public int? naturalezaID {
			get => _naturalezaID;
			set
			{
				_naturalezaID = value; 
				OnPropertyChanged("naturalezaID");
			}
		}
	
		private int? _columnaID;
		public int? columnaID {
			get => _columnaID;
			set
			{
				_columnaID = value; 
				OnPropertyChanged("columnaID");
			}
		}
	
		private int _empresaID;
		public int empresaID {
			get => _empresaID;
			set
			{
				_empresaID = value; 
				OnPropertyChanged("empresaID");
			}
		}
	
		private coddian _coddian;
		public virtual coddian coddian {
			get {
				if (ShoudLoadNavigationProperty(_coddian?.id, coddianID))
				{
					return LazyLoader.Load(this, ref _coddian);
				}
				return _coddian;
			}
			// Assigning a reference raises no change notice and leaves coddianID unchanged, and
			// the same holds for every reference setter below.
			set { _coddian = value; }
		}
	
		private cuenta _cuenta;
		public virtual cuenta cuenta {
			get {
				// The account is matched by its codigo, a string, against cuentaID.
				if (ShoudLoadNavigationProperty(_cuenta?.codigo, cuentaID))
				{
					return LazyLoader.Load(this, ref _cuenta);
				}
				return _cuenta;
			}
			set { _cuenta = value; }
		}
	
		private empresa _empresa;
		public virtual empresa empresa {
			get {
				if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
				{
					return LazyLoader.Load(this, ref _empresa);
				}
				return _empresa;
			}
			set { _empresa = value; }
		}
	
		private parammedios _columna;
		public virtual parammedios columna {
			get {
				// columna and naturaleza are both parammedios rows, told apart only by columnaID
				// and naturalezaID.
				if (ShoudLoadNavigationProperty(_columna?.id, columnaID))
				{
					return LazyLoader.Load(this, ref _columna);
				}
				return _columna;
			}
			set { _columna = value; }
		}
	
		private parammedios _naturaleza;
		public virtual parammedios naturaleza {
			get {
				if (ShoudLoadNavigationProperty(_naturaleza?.id, naturalezaID))
				{
					return LazyLoader.Load(this, ref _naturaleza);
				}
				return _naturaleza;
			}
			set { _naturaleza = value; }
		}
	
		private tercero _tercero;
		public virtual tercero tercero {
			get {
				if (ShoudLoadNavigationProperty(_tercero?.id, terceroID))
				{
					return LazyLoader.Load(this, ref _tercero);
				}
				return _tercero;
			}
			set { _tercero = value; }
		}
		public formdiandet()
		{
		}
		/// <summary>
		/// Builds text shaped as id-name - naturaleza-valor, and the naturaleza object itself is
		/// joined, so its own ToString fills the third part.
		/// </summary>
		public override string ToString()
		{
			// Reads columna and naturaleza, which may go through the loader; either one may be
			// null and then shows as empty.
			return this.columna?.id.ToString() + "-" + this.columna?.nombreamigable + " - " + this.naturaleza + "-" + this.naturaleza?.valor;
		}
	}
}
