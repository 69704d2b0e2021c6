/*
 * Holds one row of decimal amounts for an articulo in an empresa, with fechadesde and fechahasta
 * bounds, proveedorID, terceroID, a cantidad and pairs of total and unit amounts. Every scalar is
 * a bindable property whose setter stores the value and raises a change notification. Nothing
 * checks the bounds or recomputes a unit figure from its total. The three navigation properties
 * load through the injected LazyLoader, each after ShoudLoadNavigationProperty compares a cached
 * key with a stored one. articulo is matched by codigo against articuloID, empresa by id against
 * empresaID, and tercero by id against proveedorID.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
namespace ERP.Entities
{
    public class arthistocompra : BindableBase
    {
        /// <summary>
        /// Runs the empty parameterless constructor first, then stores the loader for the three
        /// navigation getters.
        /// </summary>
        public arthistocompra(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Null when the parameterless constructor is used.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// The key is an int here, whereas the two entities above use long.
        /// </summary>
        private int _id; 	
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
		
        private int _empresaID; 	
        public int empresaID
        {
            get
            {
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
		
        /// <summary>
        /// A string key; the articulo getter compares it with the cached articulo's codigo rather
        /// than with an id.
        /// </summary>
        private string _articuloID; 	
        public string articuloID
        {
            get
            {
                return _articuloID;
            }
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
		
        /// <summary>
        /// Setting either bound never adjusts the other, and both hold DateTime.MinValue until
        /// assigned.
        /// </summary>
        private DateTime _fechadesde; 	
        public DateTime fechadesde
        {
            get
            {
                return _fechadesde;
            }
            set
            {
                _fechadesde = value;
                OnPropertyChanged("fechadesde");
            }
        }
		
        private DateTime _fechahasta; 	
        public DateTime fechahasta
        {
            get
            {
                return _fechahasta;
            }
            set
            {
                _fechahasta = value;
                OnPropertyChanged("fechahasta");
            }
        }
		
        private string _proveedorID; 	
        public string proveedorID
        {
            get
            {
                return _proveedorID;
            }
            set
            {
                _proveedorID = value;
                OnPropertyChanged("proveedorID");
            }
        }
		
        /// <summary>
        /// Stored only. The tercero navigation property is keyed on proveedorID, so changing
        /// terceroID alone does not affect which tercero the getter treats as loaded.
        /// </summary>
        private string _terceroID; 	
        public string terceroID
        {
            get
            {
                return _terceroID;
            }
            set
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }
		
        /// <summary>
        /// cantidad and the amounts below are stored independently. With cantidad 4 and
        /// vrcostototal 100, vrcostounit stays at whatever was last assigned, still 0 if never set,
        /// because no setter derives one value from another.
        /// </summary>
        private decimal _cantidad; 	
        public decimal cantidad
        {
            get
            {
                return _cantidad;
            }
            set
            {
                _cantidad = value;
                OnPropertyChanged("cantidad");
            }
        }
		
        private decimal _vrcostototalneto; 	
        public decimal vrcostototalneto
        {
            get
            {
                return _vrcostototalneto;
            }
            set
            {
                _vrcostototalneto = value;
                OnPropertyChanged("vrcostototalneto");
            }
        }
		
        private decimal _vrcostounitneto; 	
        public decimal vrcostounitneto
        {
            get
            {
                return _vrcostounitneto;
            }
            set
            {
                _vrcostounitneto = value;
                OnPropertyChanged("vrcostounitneto");
            }
        }
		
        private decimal _vrcostototal; 	
        public decimal vrcostototal
        {
            get
            {
                return _vrcostototal;
            }
            set
            {
                _vrcostototal = value;
                OnPropertyChanged("vrcostototal");
            }
        }
		
        private decimal _vrcostounit; 	
        public decimal vrcostounit
        {
            get
            {
                return _vrcostounit;
            }
            set
            {
                _vrcostounit = value;
                OnPropertyChanged("vrcostounit");
            }
        }
		
        private decimal _vrotroscostotal; 	
        public decimal vrotroscostotal
        {
            get
            {
                return _vrotroscostotal;
            }
            set
            {
                _vrotroscostotal = value;
                OnPropertyChanged("vrotroscostotal");
            }
        }
		
        private decimal _vrotrocostounit; 	
        public decimal vrotrocostounit
        {
            get
            {
                return _vrotrocostounit;
            }
            set
            {
                _vrotrocostounit = value;
                OnPropertyChanged("vrotrocostounit");
            }
        }
		
        private decimal _vricototal; 	
        public decimal vricototal
        {
            get
            {
                return _vricototal;
            }
            set
            {
                _vricototal = value;
                OnPropertyChanged("vricototal");
            }
        }
		
        private decimal _vricounit; 	
        public decimal vricounit
        {
            get
            {
                return _vricounit;
            }
            set
            {
                _vricounit = value;
                OnPropertyChanged("vricounit");
            }
        }
		
        private decimal _vrdtototal; 	
        public decimal vrdtototal
        {
            get
            {
                return _vrdtototal;
            }
            set
            {
                _vrdtototal = value;
                OnPropertyChanged("vrdtototal");
            }
        }
		
        private decimal _vrdtounit; 	
        public decimal vrdtounit
        {
            get
            {
                return _vrdtounit;
            }
            set
            {
                _vrdtounit = value;
                OnPropertyChanged("vrdtounit");
            }
        }
		
        private articulo _articulo;         
        public virtual articulo articulo
        {
            get
            {
                // The cached articulo is identified by its codigo; when it is null, null is
                // passed. A false result returns _articulo without calling LazyLoader.
                if (!this.ShoudLoadNavigationProperty(_articulo?.codigo, articuloID))                
        		    return _articulo;
        		// The field goes by ref so Load can write the fetched articulo into it.
        		return LazyLoader.Load(this, ref _articulo, "articulo");
            }
            set
            {
                _articulo = value;
            }
        }
		
        private empresa _empresa;         
        public virtual empresa empresa
        {
            get
            {
                // Same check as for articulo, but on the int id against empresaID.
                if (!this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))                
        		    return _empresa;
        		return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set
            {
                _empresa = value;
            }
        }
		
        private tercero _tercero;         
        public virtual tercero tercero
        {
            get
            {
                // The cached tercero's id is compared with proveedorID, not terceroID, so updating
                // proveedorID is what leads the check to reconsider the cached tercero.
                if (!this.ShoudLoadNavigationProperty(_tercero?.id, proveedorID))                
        		    return _tercero;
        		return LazyLoader.Load(this, ref _tercero, "tercero");
            }
            set
            {
                // Assigning a tercero does not set proveedorID or terceroID and raises no change
                // notification.
                _tercero = value;
            }
        }

        /// <summary>
        /// Leaves LazyLoader null and all amounts at zero.
        /// </summary>
        public arthistocompra()
        {

        }
    }
}
