/*
 * Represents one flujocheque row as a bindable object whose scalar setters store the value and
 * raise OnPropertyChanged under the property's name. The cheque, chequecausaldev, empresa and
 * tercero navigations call the injected LazyLoader only when ShoudLoadNavigationProperty, given
 * the cached entity's key and the matching foreign key, returns true. Otherwise the cached field
 * is returned. The parameterless constructor does nothing, so only the other constructor sets
 * LazyLoader.
 */
using System;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
	public class flujocheque : global::Fennetix.Common.Core.BindableBase
	{
		public flujocheque(global::System.Action<object, string> lazyLoader) : this()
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
	
		/// <summary>
		/// Non-nullable, so the cheque getter always has a concrete key to compare. The cached side
		/// is null when no cheque is cached.
		/// </summary>
		private Guid _chequeID;
		public Guid chequeID {
			get => _chequeID;
			set
			{
				_chequeID = value; 
				OnPropertyChanged("chequeID");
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
	
		private DateTime _fechaestado;
		public DateTime fechaestado {
			get => _fechaestado;
			set
			{
				_fechaestado = value; 
				OnPropertyChanged("fechaestado");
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
	
		/// <summary>
		/// Nullable, so when no cause is set, the chequecausaldev getter passes null as the foreign
		/// key.
		/// </summary>
		private int? _causaldevID;
		public int? causaldevID {
			get => _causaldevID;
			set
			{
				_causaldevID = value; 
				OnPropertyChanged("causaldevID");
			}
		}
	
		private string _logusuario;
		public string logusuario {
			get => _logusuario;
			set
			{
				_logusuario = value; 
				OnPropertyChanged("logusuario");
			}
		}
	
		private string _numexterno;
		public string numexterno {
			get => _numexterno;
			set
			{
				_numexterno = value; 
				OnPropertyChanged("numexterno");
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
	
		private int _empresaID;
		public int empresaID {
			get => _empresaID;
			set
			{
				_empresaID = value; 
				OnPropertyChanged("empresaID");
			}
		}
	
		private cheque _cheque;
		public virtual cheque cheque {
			get {
				// The null-conditional lifts the cached chequeID to Guid?, so it is null whenever
				// _cheque is null.
				if (ShoudLoadNavigationProperty(_cheque?.chequeID, chequeID))
				{
					return LazyLoader.Load(this, ref _cheque);
				}
				return _cheque;
			}
			// Navigation setters skip notification; only the scalar properties raise
			// OnPropertyChanged.
			set { _cheque = value; }
		}
	
		private chequecausaldev _chequecausaldev;
		public virtual chequecausaldev chequecausaldev {
			get {
				// The cause is matched by its codigo against causaldevID, not by an id property.
				if (ShoudLoadNavigationProperty(_chequecausaldev?.codigo, causaldevID))
				{
					return LazyLoader.Load(this, ref _chequecausaldev);
				}
				return _chequecausaldev;
			}
			set { _chequecausaldev = value; }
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
		public flujocheque()
		{
		}
	}

}
