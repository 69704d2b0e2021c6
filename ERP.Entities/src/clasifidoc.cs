/*
 * Holds one clasifidoc row with change notification on each scalar property, integer links to a
 * procenegocio and an empresa, and a lazily loaded archivos collection. Its two reference getters
 * pass the cached entity's id and the stored foreign key to ShoudLoadNavigationProperty before
 * calling LazyLoader.Load. The archivos getter calls Load on every read.
 */
namespace ERP.Entities
{
	using System;
	using System.Text.Json.Serialization;
	using System.Collections.Generic;
	using Fennetix.Common.Core;
	using ERP.Entities.Extensions;
	
	public class clasifidoc : BindableBase
	{
		/// <summary>
		/// Runs the parameterless constructor first, so archivos is already an empty set before
		/// LazyLoader is assigned.
		/// </summary>
		public 	clasifidoc(Action<object, string> lazyLoader) : this()
    	{
        	LazyLoader = lazyLoader;
    	}
	
		private Action<object, string> LazyLoader { get; set; }
		private int _id;
		public int id	
		{	
			get { return _id; }
			set 
			{
				 _id = value;
				OnPropertyChanged("id");
			}
		}
		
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
		
		private int _procenegocioID;
		/// <summary>
		/// Non-nullable, so an unset value is 0 rather than null when the procenegocio getter
		/// compares it with a cached procenegocio's id.
		/// </summary>
		public int procenegocioID	
		{	
			get { return _procenegocioID; }
			set 
			{
				 _procenegocioID = value;
				OnPropertyChanged("procenegocioID");
			}
		}
		
		private string _observacion;
		public string observacion	
		{	
			get { return _observacion; }
			set 
			{
				 _observacion = value;
				OnPropertyChanged("observacion");
			}
		}
		
		private string _tipoletra;
		public string tipoletra	
		{	
			get { return _tipoletra; }
			set 
			{
				 _tipoletra = value;
				OnPropertyChanged("tipoletra");
			}
		}
		
		private int? _tamafuente;
		/// <summary>
		/// Nullable, so null stays distinct from 0.
		/// </summary>
		public int? tamafuente	
		{	
			get { return _tamafuente; }
			set 
			{
				 _tamafuente = value;
				OnPropertyChanged("tamafuente");
			}
		}
		
		private string _ubicacion;
		public string ubicacion	
		{	
			get { return _ubicacion; }
			set 
			{
				 _ubicacion = value;
				OnPropertyChanged("ubicacion");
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
		
		private ICollection<archivo> _archivos;
		public virtual ICollection<archivo> archivos
    	{
        	get { return LazyLoader.Load(this, ref _archivos); }
			set { _archivos = value; }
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
		
		private procenegocio _procenegocio;
		public virtual procenegocio procenegocio
		{
			get 
			{
				// When the check passes, the field goes to LazyLoader.Load by ref; otherwise the
				// cached value, possibly null, is returned untouched.
				if(this.ShoudLoadNavigationProperty(_procenegocio?.id, procenegocioID))
		    	{
		    		return LazyLoader.Load(this, ref _procenegocio);
		    	}
		    	return _procenegocio;
		    }
			set { _procenegocio = value; }
		}
		
		public clasifidoc()
		{
			// This is the only collection on the class; seeding it keeps the field non-null for
			// instances built without a loader.
			archivos = new HashSet<archivo>();
		}

	}

}
