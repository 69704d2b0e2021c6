/*
 * Models an atfactivo row in a company: codes, two type numbers, a group, an optional parent row,
 * an optional location, a responsible tercero, plus quantity, costs and descriptive fields.
 * Related rows are collections read through LazyLoader.Load on every get. These are accessories,
 * other atfactivo rows, atflibrodepreciaactivo and ittranactivo records. Single references go
 * through ShoudLoadNavigationProperty first and return the cached object unless that check asks
 * for a load. The class refers to itself both as a parent and as a collection. ToString gives a
 * one-line label.
 */
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ERP.Entities
{
    public class atfactivo : BindableBase
    {
        /// <summary>
        /// A long primary key. It is also the first part of the ToString label.
        /// </summary>
        private long _id;
        public long id 
        { 
        	get { return _id; }
        	set 
        	{  
        		_id = value;
				OnPropertyChanged(nameof(id));
        	}
        }
        private int _empresaID;
        public int empresaID 
        { 
        	get { return _empresaID; }
        	set 
        	{  
        		_empresaID = value;
				OnPropertyChanged(nameof(empresaID));
        	}
        }
        private string _codigo;
        public string codigo 
        { 
        	get { return _codigo; }
        	set 
        	{  
        		_codigo = value;
				OnPropertyChanged(nameof(codigo));
        	}
        }
        private string _nombre;
        public string nombre 
        { 
        	get { return _nombre; }
        	set 
        	{  
        		_nombre = value;
				OnPropertyChanged(nameof(nombre));
        	}
        }
        /// <summary>
        /// tipoactivo and tipopropiedad are plain ints. The setters perform no range or enum check.
        /// </summary>
        private int _tipoactivo;
        public int tipoactivo 
        { 
        	get { return _tipoactivo; }
        	set 
        	{  
        		_tipoactivo = value;
				OnPropertyChanged(nameof(tipoactivo));
        	}
        }
        private int _tipopropiedad;
        public int tipopropiedad 
        { 
        	get { return _tipopropiedad; }
        	set 
        	{  
        		_tipopropiedad = value;
				OnPropertyChanged(nameof(tipopropiedad));
        	}
        }
        /// <summary>
        /// Non-nullable long key for the group, resolved by the atfgrupoactivo navigation.
        /// </summary>
        private long _grupoactivoID;
        public long grupoactivoID 
        { 
        	get { return _grupoactivoID; }
        	set 
        	{  
        		_grupoactivoID = value;
				OnPropertyChanged(nameof(grupoactivoID));
        	}
        }
        /// <summary>
        /// Nullable: null marks a row with no parent. The atfactivopadre getter then passes null as
        /// the key to the load check.
        /// </summary>
        private long? _activoprincipalID;
        public long? activoprincipalID 
        { 
        	get { return _activoprincipalID; }
        	set 
        	{  
        		_activoprincipalID = value;
				OnPropertyChanged(nameof(activoprincipalID));
        	}
        }
        /// <summary>
        /// Stored as given. Nothing in this class filters or blocks other fields when it is true.
        /// </summary>
        private bool _inactivo;
        public bool inactivo 
        { 
        	get { return _inactivo; }
        	set 
        	{  
        		_inactivo = value;
				OnPropertyChanged(nameof(inactivo));
        	}
        }
        private decimal _cantidad;
        public decimal cantidad 
        { 
        	get { return _cantidad; }
        	set 
        	{  
        		_cantidad = value;
				OnPropertyChanged(nameof(cantidad));
        	}
        }
        /// <summary>
        /// Costs and quantity are independent decimals. For example, cantidad 2 and
        /// vrcostoadquisicion 1000 do not set vrcostounitario to 500; it keeps its own assigned
        /// value.
        /// </summary>
        private decimal _vrcostoadquisicion;
        public decimal vrcostoadquisicion 
        { 
        	get { return _vrcostoadquisicion; }
        	set 
        	{  
        		_vrcostoadquisicion = value;
				OnPropertyChanged(nameof(vrcostoadquisicion));
        	}
        }
        private decimal _vrcostounitario;
        public decimal vrcostounitario 
        { 
        	get { return _vrcostounitario; }
        	set 
        	{  
        		_vrcostounitario = value;
				OnPropertyChanged(nameof(vrcostounitario));
        	}
        }
        private string _referencia;
        public string referencia 
        { 
        	get { return _referencia; }
        	set 
        	{  
        		_referencia = value;
				OnPropertyChanged(nameof(referencia));
        	}
        }
        private string _codigobarras;
        public string codigobarras 
        { 
        	get { return _codigobarras; }
        	set 
        	{  
        		_codigobarras = value;
				OnPropertyChanged(nameof(codigobarras));
        	}
        }
        private string _fabricante;
        public string fabricante 
        { 
        	get { return _fabricante; }
        	set 
        	{  
        		_fabricante = value;
				OnPropertyChanged(nameof(fabricante));
        	}
        }
        private string _modelo;
        public string modelo 
        { 
        	get { return _modelo; }
        	set 
        	{  
        		_modelo = value;
				OnPropertyChanged(nameof(modelo));
        	}
        }
        private int? _añomodelo;
        public int? añomodelo 
        { 
        	get { return _añomodelo; }
        	set 
        	{  
        		_añomodelo = value;
				OnPropertyChanged(nameof(añomodelo));
        	}
        }
        private string _numserie;
        public string numserie 
        { 
        	get { return _numserie; }
        	set 
        	{  
        		_numserie = value;
				OnPropertyChanged(nameof(numserie));
        	}
        }
        private DateTime? _fechaadquisicion;
        public DateTime? fechaadquisicion 
        { 
        	get { return _fechaadquisicion; }
        	set 
        	{  
        		_fechaadquisicion = value;
				OnPropertyChanged(nameof(fechaadquisicion));
        	}
        }
        private DateTime? _ultinventariofisico;
        public DateTime? ultinventariofisico 
        { 
        	get { return _ultinventariofisico; }
        	set 
        	{  
        		_ultinventariofisico = value;
				OnPropertyChanged(nameof(ultinventariofisico));
        	}
        }
        private string _observacion;
        public string observacion 
        { 
        	get { return _observacion; }
        	set 
        	{  
        		_observacion = value;
				OnPropertyChanged(nameof(observacion));
        	}
        }
        /// <summary>
        /// A string key rather than a numeric one, because the tercero navigation compares it with
        /// a string id.
        /// </summary>
        private string _responsableID;
        public string responsableID 
        { 
        	get { return _responsableID; }
        	set 
        	{  
        		_responsableID = value;
				OnPropertyChanged(nameof(responsableID));
        	}
        }
        /// <summary>
        /// Nullable location key, so null means no location is linked.
        /// </summary>
        private long? _ubicacionactivoID;
        public long? ubicacionactivoID 
        { 
        	get { return _ubicacionactivoID; }
        	set 
        	{  
        		_ubicacionactivoID = value;
				OnPropertyChanged(nameof(ubicacionactivoID));
        	}
        }
        /// <summary>
        /// Stored alongside activoprincipalID. The setter does not check that the two agree.
        /// </summary>
        private bool _esactivoprincipal;
        public bool esactivoprincipal 
        { 
        	get { return _esactivoprincipal; }
        	set 
        	{  
        		_esactivoprincipal = value;
				OnPropertyChanged(nameof(esactivoprincipal));
        	}
        }

        private ICollection<atfaccesorioactivo> _atfaccesorioactivos;
        public virtual ICollection<atfaccesorioactivo> atfaccesorioactivos
        {
        	// Runs Load on each read with no key check. The backing field is passed by reference
        	// so a loaded collection can replace it.
        	get => LazyLoader.Load(this, ref _atfaccesorioactivos);
        	set => _atfaccesorioactivos = value;
        }
 
        private ICollection<atfactivo> _atfactivos;
        public virtual ICollection<atfactivo> atfactivos
        {
        	// A collection of the same type as this class, next to the atfactivopadre reference
        	// below.
        	get => LazyLoader.Load(this, ref _atfactivos);
        	set => _atfactivos = value;
        }
 
        private ICollection<atflibrodepreciaactivo> _atflibrodepreciaactivos;
        public virtual ICollection<atflibrodepreciaactivo> atflibrodepreciaactivos
        {
        	get => LazyLoader.Load(this, ref _atflibrodepreciaactivos);
        	set => _atflibrodepreciaactivos = value;
        }
 
        private ICollection<ittranactivo> _ittranactivos;
        public virtual ICollection<ittranactivo> ittranactivos
        {
        	get => LazyLoader.Load(this, ref _ittranactivos);
        	set => _ittranactivos = value;
        }

        private atfactivo _atfactivopadre;
        public virtual atfactivo atfactivopadre
        {
        	// Both type arguments are nullable because activoprincipalID is long?. With no parent
        	// and nothing cached, the check receives null and null.
        	get => ShoudLoadNavigationProperty<long?, long?>(_atfactivopadre?.id, activoprincipalID) ? LazyLoader.Load(this, ref _atfactivopadre) : _atfactivopadre;
        	set => _atfactivopadre = value;
        }
 
        private atfgrupoactivo _atfgrupoactivo;
        public virtual atfgrupoactivo atfgrupoactivo
        {
        	// The group key is non-nullable, so the call uses long?/long like the other required
        	// keys.
        	get => ShoudLoadNavigationProperty<long?, long>(_atfgrupoactivo?.id, grupoactivoID) ? LazyLoader.Load(this, ref _atfgrupoactivo) : _atfgrupoactivo;
        	set => _atfgrupoactivo = value;
        }
 
        private atfubicacionactivo _atfubicacionactivo;
        public virtual atfubicacionactivo atfubicacionactivo
        {
        	// Same nullable pattern as the parent, so a null ubicacionactivoID is passed to the
        	// check unchanged.
        	get => ShoudLoadNavigationProperty<long?, long?>(_atfubicacionactivo?.id, ubicacionactivoID) ? LazyLoader.Load(this, ref _atfubicacionactivo) : _atfubicacionactivo;
        	set => _atfubicacionactivo = value;
        }
 
        private empresa _empresa;
        public virtual empresa empresa
        {
        	get => ShoudLoadNavigationProperty<int?, int>(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
        	set => _empresa = value;
        }
 
        private tercero _tercero;
        public virtual tercero tercero
        {
        	// Compares the cached tercero's string id with responsableID. A missing cached object
        	// contributes null.
        	get => ShoudLoadNavigationProperty<string, string>(_tercero?.id, responsableID) ? LazyLoader.Load(this, ref _tercero) : _tercero;
        	set => _tercero = value;
        }

        public atfactivo()
        {
            // Empty HashSets give new rows non-null backing collections. These setters raise no
            // change notifications.
            atfaccesorioactivos = new HashSet<atfaccesorioactivo>();
            atfactivos = new HashSet<atfactivo>();
            atflibrodepreciaactivos = new HashSet<atflibrodepreciaactivo>();
            ittranactivos = new HashSet<ittranactivo>();
        }

        /// <summary>
        /// Calls the parameterless constructor first, so the four collections exist before the
        /// delegate is stored.
        /// </summary>
        public atfactivo(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private, with no value after the parameterless constructor. Every navigation getter in
        /// the class passes it to Load.
        /// </summary>
        Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// Joins id, codigo and nombre with " - ". For example, id 15, codigo A01 and nombre Mesa
        /// give "15 - A01 - Mesa". A null codigo gives "15 -  - Mesa" because string concatenation
        /// treats null as empty.
        /// </summary>
        public override string ToString()
        {
            return id.ToString() + " - " + codigo + " - " + nombre;
        }
    }
}
