/*
 * Holds one flujodoc entry as a bindable object, and each scalar setter stores its value and
 * raises OnPropertyChanged with the property name. Seven navigations each pair with a foreign-key
 * property, several of them nullable. Each navigation calls the injected LazyLoader only when
 * ShoudLoadNavigationProperty, given the cached entity's id and that key, returns true. Otherwise
 * it returns the cached field, possibly null. originalID sits outside this pattern as a plain
 * auto-property.
 */
using System;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
	public class flujodoc : global::Fennetix.Common.Core.BindableBase
	{
		/// <summary>
		/// Runs the empty parameterless constructor first, then stores the loader that every
		/// navigation getter depends on.
		/// </summary>
		public flujodoc(global::System.Action<object, string> lazyLoader) : this()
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
	
		private int _documentID;
		public int documentID {
			get => _documentID;
			set
			{
				_documentID = value; 
				OnPropertyChanged("documentID");
			}
		}
	
		private DateTime _fechahora;
		public DateTime fechahora {
			get => _fechahora;
			set
			{
				_fechahora = value; 
				OnPropertyChanged("fechahora");
			}
		}
	
		private string _estado;
		public string estado {
			get => _estado;
			set
			{
				_estado = value; 
				OnPropertyChanged("estado");
			}
		}
	
		private string _observac;
		public string observac {
			get => _observac;
			set
			{
				_observac = value; 
				OnPropertyChanged("observac");
			}
		}
	
		private string _usuario;
		public string usuario {
			get => _usuario;
			set
			{
				_usuario = value; 
				OnPropertyChanged("usuario");
			}
		}
	
		private int? _estadofludocID;
		public int? estadofludocID {
			get => _estadofludocID;
			set
			{
				_estadofludocID = value; 
				OnPropertyChanged("estadofludocID");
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
	
		private int? _planientregadtID;
		public int? planientregadtID {
			get => _planientregadtID;
			set
			{
				_planientregadtID = value; 
				OnPropertyChanged("planientregadtID");
			}
		}
	
		/// <summary>
		/// A short kept alongside the string estado and the nullable estadofludocID. Only
		/// estadofludocID drives a navigation.
		/// </summary>
		private short _estadoi;
		public short estadoi {
			get => _estadoi;
			set
			{
				_estadoi = value; 
				OnPropertyChanged("estadoi");
			}
		}
	
		private int? _itartID;
		public int? itartID {
			get => _itartID;
			set
			{
				_itartID = value; 
				OnPropertyChanged("itartID");
			}
		}
	
		private int? _causalestadoID;
		public int? causalestadoID {
			get => _causalestadoID;
			set
			{
				_causalestadoID = value; 
				OnPropertyChanged("causalestadoID");
			}
		}

		/// <summary>
		/// No navigation reads this value; it is a nullable short with change notification and
		/// nothing more.
		/// </summary>
		private short? _causalcancelacion;
		public short? causalcancelacion
		{
			get => _causalcancelacion;
			set
			{
				_causalcancelacion = value;
				OnPropertyChanged("causalcancelacion");
			}
		}

		private int? _planientregaID;
		public int? planientregaID {
			get => _planientregaID;
			set
			{
				_planientregaID = value; 
				OnPropertyChanged("planientregaID");
			}
		}
	
		private devolcausal _devolcausal;
		public virtual devolcausal devolcausal {
			get {
				// devolcausal is keyed by causalestadoID. With causalestadoID null and nothing
				// cached, both keys handed to the check are null.
				if (ShoudLoadNavigationProperty(_devolcausal?.id, causalestadoID))
				{
					return LazyLoader.Load(this, ref _devolcausal);
				}
				return _devolcausal;
			}
			set { _devolcausal = value; }
		}
	
		private documento _documento;
		public virtual documento documento {
			get {
				// documentID is non-nullable, so the documento check always receives a concrete
				// key.
				if (ShoudLoadNavigationProperty(_documento?.id, documentID))
				{
					return LazyLoader.Load(this, ref _documento);
				}
				return _documento;
			}
			set { _documento = value; }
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
	
		private estadofludoc _estadofludoc;
		public virtual estadofludoc estadofludoc {
			get {
				if (ShoudLoadNavigationProperty(_estadofludoc?.id, estadofludocID))
				{
					return LazyLoader.Load(this, ref _estadofludoc);
				}
				return _estadofludoc;
			}
			set { _estadofludoc = value; }
		}
	
		private itart _itart;
		public virtual itart itart {
			get {
				if (ShoudLoadNavigationProperty(_itart?.id, itartID))
				{
					return LazyLoader.Load(this, ref _itart);
				}
				return _itart;
			}
			set { _itart = value; }
		}
	
		private planientrega _planientrega;
		public virtual planientrega planientrega {
			get {
				if (ShoudLoadNavigationProperty(_planientrega?.id, planientregaID))
				{
					return LazyLoader.Load(this, ref _planientrega);
				}
				return _planientrega;
			}
			set { _planientrega = value; }
		}
	
		private planientregadt _planientregadt;
		public virtual planientregadt planientregadt {
			get {
				// planientregadt and planientrega are checked independently, each against its own
				// key, so nothing keeps the two consistent with each other.
				if (ShoudLoadNavigationProperty(_planientregadt?.id, planientregadtID))
				{
					return LazyLoader.Load(this, ref _planientregadt);
				}
				return _planientregadt;
			}
			set { _planientregadt = value; }
		}
		public flujodoc()
		{
		}

		/// <summary>
		/// An auto-property with no OnPropertyChanged call, so bound views are not told when it
		/// changes.
		/// </summary>
		public int originalID { get; set; }
	}

}
