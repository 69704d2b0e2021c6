/*
 * Holds one cntactivirel row linking a tercero to an actividad within an empresa, with change
 * notification on each scalar property and three lazily reached references. Each reference getter
 * calls ShoudLoadNavigationProperty with the cached entity's id and the matching foreign key
 * before handing its field to LazyLoader.Load.
 */
namespace ERP.Entities
{
	using System;
	using System.Text.Json.Serialization;
	using Fennetix.Common.Core;
	using ERP.Entities.Extensions;
	
	public class cntactivirel : BindableBase
	{
		public 	cntactivirel(Action<object, string> lazyLoader) : this()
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
		
		/// <summary>
		/// Integer key compared with a cached actividad's id; it is non-nullable, so an unset value
		/// reaches the check as 0.
		/// </summary>
		private int _actividadID;
		public int actividadID	
		{	
			get { return _actividadID; }
			set 
			{
				 _actividadID = value;
				OnPropertyChanged("actividadID");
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
		
		private actividad _actividad;
		public virtual actividad actividad
		{
			get 
			{
				if(this.ShoudLoadNavigationProperty(_actividad?.id, actividadID))
		    	{
		    		return LazyLoader.Load(this, ref _actividad);
		    	}
		    	return _actividad;
		    }
			set { _actividad = value; }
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
		
		private tercero _tercero;
		public virtual tercero tercero
		{
			get 
			{
				// terceroID is a string, so this check compares string ids, unlike the integer
				// actividad and empresa links.
				if(this.ShoudLoadNavigationProperty(_tercero?.id,terceroID))
		    	{
		    		return LazyLoader.Load(this, ref _tercero);
		    	}
		    	return _tercero;
		    }
			set { _tercero = value; }
		}
		
		/// <summary>
		/// There are no collections to seed, so this does nothing beyond letting the loading
		/// constructor chain to it.
		/// </summary>
		public cntactivirel()
		{
		}

	}

}
