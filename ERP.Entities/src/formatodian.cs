/*
 * Keeps one formatodian record as a bindable object whose scalar setters store the value and
 * notify. The empresa navigation is gated by ShoudLoadNavigationProperty before the injected
 * LazyLoader is used, while the three collection navigations read through that loader on every
 * access. The parameterless constructor seeds the collections with empty HashSets before the
 * lazy-loader constructor stores the loader.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
	public class formatodian : global::Fennetix.Common.Core.BindableBase
	{
		public formatodian(global::System.Action<object, string> lazyLoader) : this()
		{
			LazyLoader = lazyLoader;
		}
	
		private global::System.Action<object, string> LazyLoader{ get; set;	}

		private int _id;
		public int id {
			get => _id;
			set
			{
				_id = value; 
				OnPropertyChanged("id");
			}
		}
	
		private string _codigo;
		public string codigo {
			get => _codigo;
			set
			{
				_codigo = value; 
				OnPropertyChanged("codigo");
			}
		}
	
		private string _nombre;
		public string nombre {
			get => _nombre;
			set
			{
				_nombre = value; 
				OnPropertyChanged("nombre");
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
	
		private ICollection<coddian> _coddianes;
		public virtual ICollection<coddian> coddianes {
			// Collection getters have no key check; each read passes a reference to the field to
			// the Load extension.
			get => LazyLoader.Load(this, ref _coddianes);
			set { _coddianes = value; }
		}
	
		private ICollection<coddiancatalogonombrevalor> _coddiancatalogonombrevalores;
		public virtual ICollection<coddiancatalogonombrevalor> coddiancatalogonombrevalores {
			get => LazyLoader.Load(this, ref _coddiancatalogonombrevalores);
			set { _coddiancatalogonombrevalores = value; }
		}
	
		private ICollection<parammedios> _parammedios;
		public virtual ICollection<parammedios> parammedios {
			get => LazyLoader.Load(this, ref _parammedios);
			set { _parammedios = value; }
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
		public formatodian()
		{
			coddianes = new HashSet<coddian>();
			coddiancatalogonombrevalores = new HashSet<coddiancatalogonombrevalor>();
			this.parammedios = new HashSet<parammedios>();
		}
	
		public override string ToString()
		{
			// Uses plain concatenation, so codigo "101" and nombre "Pagos" give "101 - Pagos", and
			// a null part becomes empty text.
			return this.codigo + " - " + nombre;
		}
	}

}
