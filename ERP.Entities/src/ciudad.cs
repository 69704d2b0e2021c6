/*
 * Holds one ciudad row as a bindable object: each scalar property keeps its value in a private
 * field and calls OnPropertyChanged with its own name on every assignment, with no equality check.
 * Navigation properties reach related rows through the LazyLoader delegate handed to the loading
 * constructor. Collection getters always pass their field to LazyLoader.Load. The ciudad, dpto and
 * empresa getters first call ShoudLoadNavigationProperty with the cached entity's key and this
 * row's foreign key. The parameterless constructor seeds every collection with an empty HashSet,
 * and the loading constructor runs it before storing the delegate.
 */
namespace ERP.Entities
{
	using System;
	using System.Text.Json.Serialization;
	using System.Collections.Generic;
	using Fennetix.Common.Core;
	using ERP.Entities.Extensions;
	
	/// <summary>
	/// Only the scalar setters notify; the navigation setters just replace their backing field, so
	/// swapping a related entity or collection raises no change notification from this class.
	/// </summary>
	public class ciudad : BindableBase
	{
		/// <summary>
		/// Chains to the parameterless constructor first, so the collections are seeded before
		/// LazyLoader is set; that order works because the collection setters store the field
		/// without touching LazyLoader.
		/// </summary>
		public 	ciudad(Action<object, string> lazyLoader) : this()
    	{
        	LazyLoader = lazyLoader;
    	}
	
		/// <summary>
		/// Private and assigned only by the loading constructor, so an instance made with the
		/// parameterless constructor keeps it null even though the navigation getters can still
		/// pass it to Load.
		/// </summary>
		private Action<object, string> LazyLoader { get; set; }
		private string _codigo;
		/// <summary>
		/// The string key that other rows point at: ciudad_ciudadID compares a cached parent's
		/// codigo with this row's ciudadID, and ToString prints it first.
		/// </summary>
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
		
		private string _dptoID;
		/// <summary>
		/// Matched against a cached dpto's codigo; setting it does not clear _dpto, so the getter's
		/// check decides whether another dpto gets loaded.
		/// </summary>
		public string dptoID	
		{	
			get { return _dptoID; }
			set 
			{
				 _dptoID = value;
				OnPropertyChanged("dptoID");
			}
		}
		
		private decimal? _habitantes;
		public decimal? habitantes	
		{	
			get { return _habitantes; }
			set 
			{
				 _habitantes = value;
				OnPropertyChanged("habitantes");
			}
		}
		
		private bool _inactiva;
		public bool inactiva	
		{	
			get { return _inactiva; }
			set 
			{
				 _inactiva = value;
				OnPropertyChanged("inactiva");
			}
		}
		
		private decimal? _factoflete;
		public decimal? factoflete	
		{	
			get { return _factoflete; }
			set 
			{
				 _factoflete = value;
				OnPropertyChanged("factoflete");
			}
		}
		
		private byte[] _versionfila;
		/// <summary>
		/// The setter keeps the caller's array itself, not a copy, so later edits to that array
		/// change this value without any notification.
		/// </summary>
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
		
		private string _ciudadID;
		/// <summary>
		/// Points at another ciudad through its codigo, not its numeric id, and like dptoID it
		/// leaves the cached navigation in place when changed.
		/// </summary>
		public string ciudadID	
		{	
			get { return _ciudadID; }
			set 
			{
				 _ciudadID = value;
				OnPropertyChanged("ciudadID");
			}
		}
		
		private int _posicion;
		public int posicion	
		{	
			get { return _posicion; }
			set 
			{
				 _posicion = value;
				OnPropertyChanged("posicion");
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
		
		private long _id;
		/// <summary>
		/// None of the navigation checks here use this numeric id: the ciudad and dpto links
		/// compare codigo values and the empresa link compares empresaID.
		/// </summary>
		public long id	
		{	
			get { return _id; }
			set 
			{
				 _id = value;
				OnPropertyChanged("id");
			}
		}
		
		private ICollection<barrio> _barrios;
		/// <summary>
		/// Each collection getter calls LazyLoader.Load on every read with no key check, passing
		/// the backing field by ref so Load can assign it; the setter bypasses the loader.
		/// </summary>
		public virtual ICollection<barrio> barrios
    	{
        	get { return LazyLoader.Load(this, ref _barrios); }
			set { _barrios = value; }
		}
		
		private ICollection<ciudad> _ciudades;
		public virtual ICollection<ciudad> ciudades
    	{
        	get { return LazyLoader.Load(this, ref _ciudades); }
			set { _ciudades = value; }
		}
		
		private ICollection<condicionpromo> _condicionpromos;
		public virtual ICollection<condicionpromo> condicionpromos
    	{
        	get { return LazyLoader.Load(this, ref _condicionpromos); }
			set { _condicionpromos = value; }
		}
		
		private ICollection<contacto> _contactos;
		public virtual ICollection<contacto> contactos
    	{
        	get { return LazyLoader.Load(this, ref _contactos); }
			set { _contactos = value; }
		}
		
		private ICollection<contrato> _contratos;
		public virtual ICollection<contrato> contratos
    	{
        	get { return LazyLoader.Load(this, ref _contratos); }
			set { _contratos = value; }
		}
		
		private ICollection<copropiedad> _copropiedades;
		public virtual ICollection<copropiedad> copropiedades
    	{
        	get { return LazyLoader.Load(this, ref _copropiedades); }
			set { _copropiedades = value; }
		}
		
		private ICollection<direccionpostal> _direccionpostales;
		public virtual ICollection<direccionpostal> direccionpostales
    	{
        	get { return LazyLoader.Load(this, ref _direccionpostales); }
			set { _direccionpostales = value; }
		}
		
		private ICollection<documento> _documentos;
		public virtual ICollection<documento> documentos
    	{
        	get { return LazyLoader.Load(this, ref _documentos); }
			set { _documentos = value; }
		}
		
		private ICollection<empleado> _empleados_ciudadnacimientoID;
		/// <summary>
		/// The two empleado collections use separate backing fields and getters, so each set is
		/// loaded and replaced independently of the other.
		/// </summary>
		public virtual ICollection<empleado> empleados_ciudadnacimientoID
    	{
        	get { return LazyLoader.Load(this, ref _empleados_ciudadnacimientoID); }
			set { _empleados_ciudadnacimientoID = value; }
		}
		
		private ICollection<empleado> _empleados_expedicioncedulaID;
		public virtual ICollection<empleado> empleados_expedicioncedulaID
    	{
        	get { return LazyLoader.Load(this, ref _empleados_expedicioncedulaID); }
			set { _empleados_expedicioncedulaID = value; }
		}
		
		private ICollection<empresa> _empresas;
		public virtual ICollection<empresa> empresas
    	{
        	get { return LazyLoader.Load(this, ref _empresas); }
			set { _empresas = value; }
		}
		
		private ICollection<imptovalorimpuestoregion> _imptovalorimpuestoregiones;
		public virtual ICollection<imptovalorimpuestoregion> imptovalorimpuestoregiones
    	{
        	get { return LazyLoader.Load(this, ref _imptovalorimpuestoregiones); }
			set { _imptovalorimpuestoregiones = value; }
		}
		
		private ICollection<planientrega> _planientregas;
		public virtual ICollection<planientrega> planientregas
    	{
        	get { return LazyLoader.Load(this, ref _planientregas); }
			set { _planientregas = value; }
		}
		
		private ICollection<planientregadt> _planientregadts_ciudaddestinoID;
		/// <summary>
		/// The two planientregadt collections are likewise kept apart, and each getter loads only
		/// its own field.
		/// </summary>
		public virtual ICollection<planientregadt> planientregadts_ciudaddestinoID
    	{
        	get { return LazyLoader.Load(this, ref _planientregadts_ciudaddestinoID); }
			set { _planientregadts_ciudaddestinoID = value; }
		}
		
		private ICollection<planientregadt> _planientregadts_ciudadorigenID;
		public virtual ICollection<planientregadt> planientregadts_ciudadorigenID
    	{
        	get { return LazyLoader.Load(this, ref _planientregadts_ciudadorigenID); }
			set { _planientregadts_ciudadorigenID = value; }
		}
		
		private ICollection<prospecto> _prospectos;
		public virtual ICollection<prospecto> prospectos
    	{
        	get { return LazyLoader.Load(this, ref _prospectos); }
			set { _prospectos = value; }
		}
		
		private ICollection<provartdetalle> _provartdetalles;
		public virtual ICollection<provartdetalle> provartdetalles
    	{
        	get { return LazyLoader.Load(this, ref _provartdetalles); }
			set { _provartdetalles = value; }
		}
		
		private ICollection<tercero> _terceros;
		public virtual ICollection<tercero> terceros
    	{
        	get { return LazyLoader.Load(this, ref _terceros); }
			set { _terceros = value; }
		}
		
		private ICollection<transcostoenvio> _transcostoenvios;
		public virtual ICollection<transcostoenvio> transcostoenvios
    	{
        	get { return LazyLoader.Load(this, ref _transcostoenvios); }
			set { _transcostoenvios = value; }
		}
		
		private ciudad _ciudad_ciudadID;
		public virtual ciudad ciudad_ciudadID
		{
			get 
			{
				// Hands over the cached parent's codigo, or null when nothing is cached, together
				// with ciudadID; when the check fails the field is returned as it stands, which
				// may be null.
				if(this.ShoudLoadNavigationProperty(_ciudad_ciudadID?.codigo,ciudadID))
		    	{
		    		return LazyLoader.Load(this, ref _ciudad_ciudadID);
		    	}
		    	return _ciudad_ciudadID;
		    }
			set { _ciudad_ciudadID = value; }
		}
		
		private dpto _dpto;
		public virtual dpto dpto
		{
			get 
			{
				// Same pattern keyed on strings: dptoID is compared with the cached dpto's codigo
				// rather than with an id.
				if(this.ShoudLoadNavigationProperty(_dpto?.codigo,dptoID))
		    	{
		    		return LazyLoader.Load(this, ref _dpto);
		    	}
		    	return _dpto;
		    }
			set { _dpto = value; }
		}
		
		private empresa _empresa;
		public virtual empresa empresa
		{
			get 
			{
				// _empresa?.id is a nullable id, so a missing empresa can be compared with the
				// non-nullable empresaID.
				if(this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))
		    	{
		    		return LazyLoader.Load(this, ref _empresa);
		    	}
		    	return _empresa;
		    }
			set { _empresa = value; }
		}
		
		/// <summary>
		/// Assigns an empty HashSet to all nineteen collections through their setters, so every
		/// backing field starts non-null without any call to LazyLoader.
		/// </summary>
		public ciudad()
		{
			barrios = new HashSet<barrio>();
			ciudades = new HashSet<ciudad>();
			condicionpromos = new HashSet<condicionpromo>();
			contactos = new HashSet<contacto>();
			contratos = new HashSet<contrato>();
			copropiedades = new HashSet<copropiedad>();
			direccionpostales = new HashSet<direccionpostal>();
			documentos = new HashSet<documento>();
			empleados_ciudadnacimientoID = new HashSet<empleado>();
			empleados_expedicioncedulaID = new HashSet<empleado>();
			empresas = new HashSet<empresa>();
			imptovalorimpuestoregiones = new HashSet<imptovalorimpuestoregion>();
			planientregas = new HashSet<planientrega>();
			planientregadts_ciudaddestinoID = new HashSet<planientregadt>();
			planientregadts_ciudadorigenID = new HashSet<planientregadt>();
			prospectos = new HashSet<prospecto>();
			provartdetalles = new HashSet<provartdetalle>();
			terceros = new HashSet<tercero>();
			transcostoenvios = new HashSet<transcostoenvio>();
		}
		
		public override string ToString()
		{
			// A null part concatenates as an empty string, so codigo "A1" with nombre null yields
			// "A1 - ".
			return codigo + " - " + nombre;
		}

	}

}
