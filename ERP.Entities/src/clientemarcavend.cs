/*
 * Holds one clientemarcavend row tying a vendedor, a cliente and a marca together under an
 * empresa, with change notification on each scalar property. All four reference getters pass the
 * cached entity's key and a stored foreign key to ShoudLoadNavigationProperty before calling
 * LazyLoader.Load; there are no collections.
 */
namespace ERP.Entities
{
	using System;
	using System.Text.Json.Serialization;
	using Fennetix.Common.Core;
	using ERP.Entities.Extensions;
	
	/// <summary>
	/// Navigation setters store their field without notification, unlike the scalar setters.
	/// </summary>
	public class clientemarcavend : BindableBase
	{
		public 	clientemarcavend(Action<object, string> lazyLoader) : this()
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
		
		private string _vendedorID;
		public string vendedorID	
		{	
			get { return _vendedorID; }
			set 
			{
				 _vendedorID = value;
				OnPropertyChanged("vendedorID");
			}
		}
		
		private string _clienteID;
		public string clienteID	
		{	
			get { return _clienteID; }
			set 
			{
				 _clienteID = value;
				OnPropertyChanged("clienteID");
			}
		}
		
		private string _marcaID;
		public string marcaID	
		{	
			get { return _marcaID; }
			set 
			{
				 _marcaID = value;
				OnPropertyChanged("marcaID");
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
		
		private marca _marca;
		public virtual marca marca
		{
			get 
			{
				// marcaID is matched to a cached marca's codigo, not an id.
				if(this.ShoudLoadNavigationProperty(_marca?.codigo,marcaID))
		    	{
		    		return LazyLoader.Load(this, ref _marca);
		    	}
		    	return _marca;
		    }
			set { _marca = value; }
		}
		
		/// <summary>
		/// Typed as tercero, not cliente, so clienteID is compared with a cached tercero's id;
		/// vendedor below uses the same type with vendedorID.
		/// </summary>
		private tercero _cliente;
		public virtual tercero cliente
		{
			get 
			{
				if(this.ShoudLoadNavigationProperty(_cliente?.id,clienteID))
		    	{
		    		return LazyLoader.Load(this, ref _cliente);
		    	}
		    	return _cliente;
		    }
			set { _cliente = value; }
		}
		
		private tercero _vendedor;
		public virtual tercero vendedor
		{
			get 
			{
				if(this.ShoudLoadNavigationProperty(_vendedor?.id,vendedorID))
		    	{
		    		return LazyLoader.Load(this, ref _vendedor);
		    	}
		    	return _vendedor;
		    }
			set { _vendedor = value; }
		}
		
		/// <summary>
		/// Empty because there are no collections to seed; the loading constructor still chains
		/// here.
		/// </summary>
		public clientemarcavend()
		{
		}

	}

}
