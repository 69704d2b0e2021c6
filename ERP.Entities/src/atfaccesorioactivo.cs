/*
 * Holds a row linked to an atfactivo through activoID and to a company. It carries identifying
 * strings, a boolean flag, a nullable model year, decimal quantity and cost figures, and two
 * nullable dates. Every scalar setter stores the value and raises OnPropertyChanged. The linked
 * atfactivo and company are navigation properties resolved through LazyLoader.Load when
 * ShoudLoadNavigationProperty, given the cached id and the key, returns true.
 */
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ERP.Entities
{
    public class atfaccesorioactivo : BindableBase
    {
        /// <summary>
        /// A long primary key, unlike the int keys of the attribute-value entities.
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
        /// <summary>
        /// A long key matching atfactivo's long id. The atfactivo navigation compares the two.
        /// </summary>
        private long _activoID;
        public long activoID 
        { 
        	get { return _activoID; }
        	set 
        	{  
        		_activoID = value;
				OnPropertyChanged(nameof(activoID));
        	}
        }
        private string _numaccesorio;
        public string numaccesorio 
        { 
        	get { return _numaccesorio; }
        	set 
        	{  
        		_numaccesorio = value;
				OnPropertyChanged(nameof(numaccesorio));
        	}
        }
        private bool _aumentavidautil;
        public bool aumentavidautil 
        { 
        	get { return _aumentavidautil; }
        	set 
        	{  
        		_aumentavidautil = value;
				OnPropertyChanged(nameof(aumentavidautil));
        	}
        }
        /// <summary>
        /// Nullable, so null means no year is stored, which is distinct from 0.
        /// </summary>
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
        /// <summary>
        /// cantidad, vrcostounit and vrcostototal are stored independently, and nothing here
        /// derives the total. For 3 units at 10.50, vrcostototal keeps whatever was last assigned
        /// rather than becoming 31.50.
        /// </summary>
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
        private decimal _vrcostounit;
        public decimal vrcostounit 
        { 
        	get { return _vrcostounit; }
        	set 
        	{  
        		_vrcostounit = value;
				OnPropertyChanged(nameof(vrcostounit));
        	}
        }
        private decimal _vrcostototal;
        public decimal vrcostototal 
        { 
        	get { return _vrcostototal; }
        	set 
        	{  
        		_vrcostototal = value;
				OnPropertyChanged(nameof(vrcostototal));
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
        /// <summary>
        /// Nullable dates. No default DateTime is substituted when a value is absent.
        /// </summary>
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

        private atfactivo _atfactivo;
        public virtual atfactivo atfactivo
        {
        	// Passes the cached row's long id (null when nothing is cached) and activoID to
        	// ShoudLoadNavigationProperty. Only a true result calls LazyLoader.Load.
        	get => ShoudLoadNavigationProperty<long?, long>(_atfactivo?.id, activoID) ? LazyLoader.Load(this, ref _atfactivo) : _atfactivo;
        	set => _atfactivo = value;
        }
 
        private empresa _empresa;
        public virtual empresa empresa
        {
        	// The company follows the same rule with int keys, comparing against empresaID.
        	get => ShoudLoadNavigationProperty<int?, int>(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
        	set => _empresa = value;
        }

        /// <summary>
        /// Leaves LazyLoader unset. Only the overload below assigns it.
        /// </summary>
        public atfaccesorioactivo()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, then keeps the delegate for the two navigation
        /// getters.
        /// </summary>
        public atfaccesorioactivo(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        Action<object, string> LazyLoader { get; set; }
    }
}
