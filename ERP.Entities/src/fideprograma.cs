/*
 * Holds one fideprograma record as a bindable object. Each scalar setter stores its value and
 * raises OnPropertyChanged with the property's name. Every navigation getter goes through the
 * injected LazyLoader delegate. For ccosto, empresa and tercero, the getter first calls
 * ShoudLoadNavigationProperty with the cached entity's key and the matching foreign-key property,
 * and returns the cached object when that check is false. The five collections start as empty
 * HashSets from the parameterless constructor, which the lazy-loader constructor runs first.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
	public class fideprograma : global::Fennetix.Common.Core.BindableBase
	{
		/// <summary>
		/// Chains to the parameterless constructor, so the collections exist before the loader is
		/// stored. An instance made with new fideprograma() leaves LazyLoader unset.
		/// </summary>
		public fideprograma(global::System.Action<object, string> lazyLoader) : this()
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
				// Fires on every assignment, even when the new value equals the current one, since
				// nothing is compared first.
				OnPropertyChanged("id");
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
	
		private string _codigo;
		public string codigo {
			get => _codigo;
			set
			{
				_codigo = value; 
				OnPropertyChanged("codigo");
			}
		}
	
		private string _codigoext;
		public string codigoext {
			get => _codigoext;
			set
			{
				_codigoext = value; 
				OnPropertyChanged("codigoext");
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
	
		private bool _facturapuntos;
		public bool facturapuntos {
			get => _facturapuntos;
			set
			{
				_facturapuntos = value; 
				OnPropertyChanged("facturapuntos");
			}
		}
	
		private string _clienteID;
		public string clienteID {
			get => _clienteID;
			set
			{
				_clienteID = value; 
				OnPropertyChanged("clienteID");
			}
		}
	
		private string _ccostoID;
		public string ccostoID {
			get => _ccostoID;
			set
			{
				_ccostoID = value; 
				OnPropertyChanged("ccostoID");
			}
		}
	
		private string _creadopor;
		public string creadopor {
			get => _creadopor;
			set
			{
				_creadopor = value; 
				OnPropertyChanged("creadopor");
			}
		}
	
		private DateTime? _fcreo;
		public DateTime? fcreo {
			get => _fcreo;
			set
			{
				_fcreo = value; 
				OnPropertyChanged("fcreo");
			}
		}
	
		private string _modifipor;
		public string modifipor {
			get => _modifipor;
			set
			{
				_modifipor = value; 
				OnPropertyChanged("modifipor");
			}
		}
	
		private DateTime? _fupdate;
		public DateTime? fupdate {
			get => _fupdate;
			set
			{
				_fupdate = value; 
				OnPropertyChanged("fupdate");
			}
		}
	
		private ICollection<documento> _documentos;
		public virtual ICollection<documento> documentos {
			// Every read hands a reference to the field to the Load extension, so the loader can
			// fill it. The setter only writes the field and raises no change notification.
			get => LazyLoader.Load(this, ref _documentos);
			set { _documentos = value; }
		}
	
		private ICollection<favrecurrconfigprogramacion> _favrecurrconfigprogramaciones;
		public virtual ICollection<favrecurrconfigprogramacion> favrecurrconfigprogramaciones {
			get => LazyLoader.Load(this, ref _favrecurrconfigprogramaciones);
			set { _favrecurrconfigprogramaciones = value; }
		}
	
		private ICollection<grupoctasfideprograma> _grupoctasfideprogramas;
		public virtual ICollection<grupoctasfideprograma> grupoctasfideprogramas {
			get => LazyLoader.Load(this, ref _grupoctasfideprogramas);
			set { _grupoctasfideprogramas = value; }
		}
	
		private ICollection<planientregadt> _planientregadts;
		public virtual ICollection<planientregadt> planientregadts {
			get => LazyLoader.Load(this, ref _planientregadts);
			set { _planientregadts = value; }
		}
	
		private ICollection<productloyaltyprogram> _productloyaltyprograms;
		public virtual ICollection<productloyaltyprogram> productloyaltyprograms {
			get => LazyLoader.Load(this, ref _productloyaltyprograms);
			set { _productloyaltyprograms = value; }
		}
	
		private ccosto _ccosto;
		public virtual ccosto ccosto {
			get {
				// The cached ccosto's codigo, which is null when nothing is cached, is compared
				// with ccostoID. When ShoudLoadNavigationProperty returns false, the cached object
				// comes back, possibly null, without calling the loader.
				if (ShoudLoadNavigationProperty(_ccosto?.codigo, ccostoID))
				{
					return LazyLoader.Load(this, ref _ccosto);
				}
				return _ccosto;
			}
			set { _ccosto = value; }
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
	
		private tercero _tercero;
		public virtual tercero tercero {
			get {
				// The tercero is matched through clienteID against the cached tercero's id; there
				// is no terceroID property here.
				if (ShoudLoadNavigationProperty(_tercero?.id, clienteID))
				{
					return LazyLoader.Load(this, ref _tercero);
				}
				return _tercero;
			}
			set { _tercero = value; }
		}
		public fideprograma()
		{
			// Assigning through the setters writes only the backing fields, so construction never
			// calls the loader.
			documentos = new HashSet<documento>();
			favrecurrconfigprogramaciones = new HashSet<favrecurrconfigprogramacion>();
			grupoctasfideprogramas = new HashSet<grupoctasfideprograma>();
			planientregadts = new HashSet<planientregadt>();
			productloyaltyprograms = new HashSet<productloyaltyprogram>();
		}

		public override string ToString()
		{
			// Example: id 5, codigo "P1" and nombre "Plan" give "5-(P1) - Plan". A null codigo or
			// nombre interpolates as empty text.
			return $"{id}-({this.codigo}) - {this.nombre}";
		}
	}

}
