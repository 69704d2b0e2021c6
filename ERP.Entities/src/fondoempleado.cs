/*
 * Stores one fondoempleado row as a bindable object whose scalar setters store the value and then
 * raise OnPropertyChanged with the property name. It has two tercero navigations: tercero follows
 * terceroID, and tercerofondo follows fondoID. Each is compared through
 * ShoudLoadNavigationProperty with its own cached object's id before the injected LazyLoader is
 * used.
 */
using System;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
	public class fondoempleado : global::Fennetix.Common.Core.BindableBase
	{
		public fondoempleado(global::System.Action<object, string> lazyLoader) : this()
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
	
		private string _tipo;
		public string tipo {
			get => _tipo;
			set
			{
				_tipo = value; 
				OnPropertyChanged("tipo");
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
	
		private string _fondoID;
		public string fondoID {
			get => _fondoID;
			set
			{
				_fondoID = value; 
				OnPropertyChanged("fondoID");
			}
		}
	
		/// <summary>
		/// fdesde and fhasta are stored as given; no setter checks that fdesde comes before fhasta.
		/// </summary>
		private DateTime _fdesde;
		public DateTime fdesde {
			get => _fdesde;
			set
			{
				_fdesde = value; 
				OnPropertyChanged("fdesde");
			}
		}
	
		private DateTime _fhasta;
		public DateTime fhasta {
			get => _fhasta;
			set
			{
				_fhasta = value; 
				OnPropertyChanged("fhasta");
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
	
		private tercero _tercerofondo;
		public virtual tercero tercerofondo {
			get {
				// Uses its own cache field, _tercerofondo, and its own key, fondoID, separate from
				// the tercero navigation even though both hold a tercero.
				if (ShoudLoadNavigationProperty(_tercerofondo?.id, fondoID))
				{
					return LazyLoader.Load(this, ref _tercerofondo);
				}
				return _tercerofondo;
			}
			set { _tercerofondo = value; }
		}
		public fondoempleado()
		{
		}
	}

}
