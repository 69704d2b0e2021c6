/*
 * Holds one cliente row. Its scalar properties each call OnPropertyChanged on assignment, and
 * lazily reached links lead to campana, canalventa, empresa, listprecio, origencontacto, tercero
 * and zona. Each reference getter passes the cached entity's key and this row's foreign key to
 * ShoudLoadNavigationProperty and only then hands its field to LazyLoader.Load, while the two
 * collections call Load on every read. String keys are matched against codigo for canalventa,
 * listprecio and zona and against id for tercero; the other links use integer ids.
 */
namespace ERP.Entities
{
	using System;
	using System.Text.Json.Serialization;
	using System.Collections.Generic;
	using Fennetix.Common.Core;
	using ERP.Entities.Extensions;
	
	/// <summary>
	/// Navigation setters only assign the backing field and raise no notification, unlike the
	/// scalar setters.
	/// </summary>
	public class cliente : BindableBase
	{
		public 	cliente(Action<object, string> lazyLoader) : this()
    	{
        	LazyLoader = lazyLoader;
    	}
	
		private Action<object, string> LazyLoader { get; set; }
		/// <summary>
		/// A string key that also serves as the foreign key for the tercero link: the tercero
		/// getter compares a cached tercero's id with this value.
		/// </summary>
		private string _id;
		public string id	
		{	
			get { return _id; }
			set 
			{
				 _id = value;
				OnPropertyChanged("id");
			}
		}
		
		private string _zonaID;
		public string zonaID	
		{	
			get { return _zonaID; }
			set 
			{
				 _zonaID = value;
				OnPropertyChanged("zonaID");
			}
		}
		
		private string _listprecioID;
		/// <summary>
		/// Matched against a cached listprecio's codigo, not an id; zonaID and canalventaID follow
		/// the same codigo rule.
		/// </summary>
		public string listprecioID	
		{	
			get { return _listprecioID; }
			set 
			{
				 _listprecioID = value;
				OnPropertyChanged("listprecioID");
			}
		}
		
		private int _plazo;
		public int plazo	
		{	
			get { return _plazo; }
			set 
			{
				 _plazo = value;
				OnPropertyChanged("plazo");
			}
		}
		
		private decimal _cupo;
		/// <summary>
		/// The setters here validate nothing: a negative or zero cupo, or any plazo, is stored and
		/// announced as given.
		/// </summary>
		public decimal cupo	
		{	
			get { return _cupo; }
			set 
			{
				 _cupo = value;
				OnPropertyChanged("cupo");
			}
		}
		
		private string _califica;
		public string califica	
		{	
			get { return _califica; }
			set 
			{
				 _califica = value;
				OnPropertyChanged("califica");
			}
		}
		
		private DateTime? _ultventa;
		public DateTime? ultventa	
		{	
			get { return _ultventa; }
			set 
			{
				 _ultventa = value;
				OnPropertyChanged("ultventa");
			}
		}
		
		private int _cupo2;
		public int cupo2	
		{	
			get { return _cupo2; }
			set 
			{
				 _cupo2 = value;
				OnPropertyChanged("cupo2");
			}
		}
		
		private string _canalventaID;
		public string canalventaID	
		{	
			get { return _canalventaID; }
			set 
			{
				 _canalventaID = value;
				OnPropertyChanged("canalventaID");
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
		
		private bool _cambiaprecio;
		public bool cambiaprecio	
		{	
			get { return _cambiaprecio; }
			set 
			{
				 _cambiaprecio = value;
				OnPropertyChanged("cambiaprecio");
			}
		}
		
		private DateTime? _expiracupo;
		public DateTime? expiracupo	
		{	
			get { return _expiracupo; }
			set 
			{
				 _expiracupo = value;
				OnPropertyChanged("expiracupo");
			}
		}
		
		private bool _permcartvencidatmp;
		public bool permcartvencidatmp	
		{	
			get { return _permcartvencidatmp; }
			set 
			{
				 _permcartvencidatmp = value;
				OnPropertyChanged("permcartvencidatmp");
			}
		}
		
		private string _saludo;
		public string saludo	
		{	
			get { return _saludo; }
			set 
			{
				 _saludo = value;
				OnPropertyChanged("saludo");
			}
		}
		
		private int? _origencontactoID;
		/// <summary>
		/// Nullable foreign key, so the origencontacto getter can pass null on both sides to
		/// ShoudLoadNavigationProperty: null here and null for an empty cache.
		/// </summary>
		public int? origencontactoID	
		{	
			get { return _origencontactoID; }
			set 
			{
				 _origencontactoID = value;
				OnPropertyChanged("origencontactoID");
			}
		}
		
		private string _referidopor;
		public string referidopor	
		{	
			get { return _referidopor; }
			set 
			{
				 _referidopor = value;
				OnPropertyChanged("referidopor");
			}
		}
		
		private int? _campanaID;
		/// <summary>
		/// Also nullable; campana goes through the same check as origencontacto.
		/// </summary>
		public int? campanaID	
		{	
			get { return _campanaID; }
			set 
			{
				 _campanaID = value;
				OnPropertyChanged("campanaID");
			}
		}
		
		private bool _nodeseado;
		public bool nodeseado	
		{	
			get { return _nodeseado; }
			set 
			{
				 _nodeseado = value;
				OnPropertyChanged("nodeseado");
			}
		}
		
		private int _empresaID;
		/// <summary>
		/// Non-nullable, so a row that never had it set carries 0 into the empresa check.
		/// </summary>
		public int empresaID	
		{	
			get { return _empresaID; }
			set 
			{
				 _empresaID = value;
				OnPropertyChanged("empresaID");
			}
		}
		
		private decimal _pdtoccial;
		public decimal pdtoccial	
		{	
			get { return _pdtoccial; }
			set 
			{
				 _pdtoccial = value;
				OnPropertyChanged("pdtoccial");
			}
		}
		
		private bool _aplicafactorprecio;
		public bool aplicafactorprecio	
		{	
			get { return _aplicafactorprecio; }
			set 
			{
				 _aplicafactorprecio = value;
				OnPropertyChanged("aplicafactorprecio");
			}
		}
		
		private ICollection<tarjetabonocliente> _tarjetabonoclientes;
		/// <summary>
		/// Read through LazyLoader.Load every time, with no key check; the setter stores the given
		/// collection directly.
		/// </summary>
		public virtual ICollection<tarjetabonocliente> tarjetabonoclientes
    	{
        	get { return LazyLoader.Load(this, ref _tarjetabonoclientes); }
			set { _tarjetabonoclientes = value; }
		}
		
		private ICollection<tercob> _tercob;
		/// <summary>
		/// The property shares its name with its element type tercob; the constructor writes
		/// this.tercob to target the property.
		/// </summary>
		public virtual ICollection<tercob> tercob
    	{
        	get { return LazyLoader.Load(this, ref _tercob); }
			set { _tercob = value; }
		}
		
		private campana _campana;
		public virtual campana campana
		{
			get 
			{
				if(this.ShoudLoadNavigationProperty(_campana?.id, campanaID))
		    	{
		    		return LazyLoader.Load(this, ref _campana);
		    	}
		    	return _campana;
		    }
			set { _campana = value; }
		}
		
		private canalventa _canalventa;
		public virtual canalventa canalventa
		{
			get 
			{
				if(this.ShoudLoadNavigationProperty(_canalventa?.codigo,canalventaID))
		    	{
		    		return LazyLoader.Load(this, ref _canalventa);
		    	}
		    	return _canalventa;
		    }
			set { _canalventa = value; }
		}
		
		private empresa _empresa;
		public virtual empresa empresa
		{
			get 
			{
				if(this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))
		    	{
		    		return LazyLoader.Load(this, ref _empresa);
		    	}
		    	return _empresa;
		    }
			set { _empresa = value; }
		}
		
		private listprecio _listprecio;
		public virtual listprecio listprecio
		{
			get 
			{
				if(this.ShoudLoadNavigationProperty(_listprecio?.codigo,listprecioID))
		    	{
		    		return LazyLoader.Load(this, ref _listprecio);
		    	}
		    	return _listprecio;
		    }
			set { _listprecio = value; }
		}
		
		private origencontacto _origencontacto;
		public virtual origencontacto origencontacto
		{
			get 
			{
				// When origencontactoID and the cache are both null, the outcome rests entirely on
				// ShoudLoadNavigationProperty, so a row with no link still reaches this check on
				// every read.
				if(this.ShoudLoadNavigationProperty(_origencontacto?.id, origencontactoID))
		    	{
		    		return LazyLoader.Load(this, ref _origencontacto);
		    	}
		    	return _origencontacto;
		    }
			set { _origencontacto = value; }
		}
		
		private tercero _tercero;
		public virtual tercero tercero
		{
			get 
			{
				// Compares against this row's own id, so changing id changes which tercero the
				// check expects.
				if(this.ShoudLoadNavigationProperty(_tercero?.id,id))
		    	{
		    		return LazyLoader.Load(this, ref _tercero);
		    	}
		    	return _tercero;
		    }
			set { _tercero = value; }
		}
		
		private zona _zona;
		public virtual zona zona
		{
			get 
			{
				if(this.ShoudLoadNavigationProperty(_zona?.codigo,zonaID))
		    	{
		    		return LazyLoader.Load(this, ref _zona);
		    	}
		    	return _zona;
		    }
			set { _zona = value; }
		}
		
		/// <summary>
		/// Seeds both collections with empty sets; all the reference links start null until set or
		/// loaded.
		/// </summary>
		public cliente()
		{
			tarjetabonoclientes = new HashSet<tarjetabonocliente>();
			this.tercob = new HashSet<tercob>();
		}

	}

}
