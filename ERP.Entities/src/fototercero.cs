/*
 * Wraps a photo held for a tercero as a bindable object. terceroID, the image bytes and empresaID
 * are notifying properties. The empresa and tercero navigations are read through the injected
 * LazyLoader when ShoudLoadNavigationProperty allows.
 */
using System;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
	public class fototercero : global::Fennetix.Common.Core.BindableBase
	{
		public fototercero(global::System.Action<object, string> lazyLoader) : this()
		{
			LazyLoader = lazyLoader;
		}
	
		private global::System.Action<object, string> LazyLoader{ get; set;	}

		private string _terceroID;
		public string terceroID {
			get => _terceroID;
			set
			{
				_terceroID = value; 
				OnPropertyChanged("terceroID");
			}
		}
	
		private byte[] _foto;
		/// <summary>
		/// The setter keeps the array reference it is given. Changing bytes inside that array
		/// raises no notification; only assigning a new array does.
		/// </summary>
		public byte[] foto {
			get => _foto;
			set
			{
				_foto = value; 
				OnPropertyChanged("foto");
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
				if (ShoudLoadNavigationProperty(_tercero?.id, terceroID))
				{
					return LazyLoader.Load(this, ref _tercero);
				}
				return _tercero;
			}
			set { _tercero = value; }
		}
		public fototercero()
		{
		}
	}

}
