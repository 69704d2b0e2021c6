/*
 * Holds one formula record as a bindable object whose scalar setters store the value and notify.
 * Its empresa navigation is gated by ShoudLoadNavigationProperty, and its conceptonominas and
 * itformulas collections are read through the injected LazyLoader. The parameterless constructor
 * seeds both collections empty. ObtenerInfo builds a one-line Spanish summary from valoranual, id,
 * redondeo and redondespecial.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
	public class formula : global::Fennetix.Common.Core.BindableBase
	{
		public formula(global::System.Action<object, string> lazyLoader) : this()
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
	
		private bool _valoranual;
		public bool valoranual {
			get => _valoranual;
			set
			{
				_valoranual = value; 
				OnPropertyChanged("valoranual");
			}
		}
	
		/// <summary>
		/// An integer that this class never applies to any value; ObtenerInfo only prints it.
		/// </summary>
		private int _redondeo;
		public int redondeo {
			get => _redondeo;
			set
			{
				_redondeo = value; 
				OnPropertyChanged("redondeo");
			}
		}
	
		private string _grupo;
		public string grupo {
			get => _grupo;
			set
			{
				_grupo = value; 
				OnPropertyChanged("grupo");
			}
		}
	
		private bool _redondespecial;
		public bool redondespecial {
			get => _redondespecial;
			set
			{
				_redondespecial = value; 
				OnPropertyChanged("redondespecial");
			}
		}
	
		private string _descripcion;
		public string descripcion {
			get => _descripcion;
			set
			{
				_descripcion = value; 
				OnPropertyChanged("descripcion");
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
	
		private ICollection<conceptonomina> _conceptonominas;
		public virtual ICollection<conceptonomina> conceptonominas {
			get => LazyLoader.Load(this, ref _conceptonominas);
			set { _conceptonominas = value; }
		}
	
		private ICollection<itformula> _itformulas;
		public virtual ICollection<itformula> itformulas {
			get => LazyLoader.Load(this, ref _itformulas);
			set { _itformulas = value; }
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
		public formula()
		{
			conceptonominas = new HashSet<conceptonomina>();
			itformulas = new HashSet<itformula>();
		}
	
		/// <summary>
		/// Example: valoranual true, id 7, redondeo 2 and redondespecial false give "Valor x año,
		/// ID Fórmula: 7, Redondeo: 2, Redondeo especial: No ". The double space after the first
		/// comma and the trailing space are kept.
		/// </summary>
		public string ObtenerInfo()
		{
			// valoranual picks the per-year label when true and the single-value label when false.
			string posicion = valoranual ? "Valor x año" : "Valor único";

			return string.Format("{0},  ID Fórmula: {1}, Redondeo: {2}, Redondeo especial: {3} ", posicion, this.id.ToString(), this.redondeo.ToString(), this.redondespecial ? "Sí" : "No");
		}
	}

}
