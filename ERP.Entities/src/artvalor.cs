/*
 * Holds one attribute-value row for a company (empresaID), plus an optional artvalortexto record
 * and collections of related rows: option links, base and master article assignments, and variant
 * combinations. Scalar properties raise change notifications through BindableBase. Navigation
 * properties are resolved on read through a LazyLoader delegate. Only the constructor that takes a
 * delegate sets it.
 */
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ERP.Entities
{
    public class artvalor : BindableBase
    {
        /// <summary>
        /// Every assignment raises OnPropertyChanged, even when the new value equals the old one.
        /// The setter cannot compare values because it only passes the name. The same holds for
        /// each scalar property in the class.
        /// </summary>
        private int _id;
        public int id 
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
        private int _entidadderivada;
        public int entidadderivada 
        { 
        	get { return _entidadderivada; }
        	set 
        	{  
        		_entidadderivada = value;
				OnPropertyChanged(nameof(entidadderivada));
        	}
        }

        private artvalortexto _artvalortexto;
        public virtual artvalortexto artvalortexto
        {
        	// Each read goes through LazyLoader.Load, passing this instance and the backing field
        	// by reference so a loaded value can be stored there. The setter writes the field
        	// directly and raises no change notification.
        	get => LazyLoader.Load(this, ref _artvalortexto);
        	set => _artvalortexto = value;
        }
 
        private ICollection<artopcionesvalortipoatributo> _artopcionesvalortipoatributos;
        public virtual ICollection<artopcionesvalortipoatributo> artopcionesvalortipoatributos
        {
        	// Collection getters run Load on every read with no key check. This differs from the
        	// single references below.
        	get => LazyLoader.Load(this, ref _artopcionesvalortipoatributos);
        	set => _artopcionesvalortipoatributos = value;
        }
 
        private ICollection<artvaloratributoarticulobase> _artvaloratributoarticulobases;
        public virtual ICollection<artvaloratributoarticulobase> artvaloratributoarticulobases
        {
        	get => LazyLoader.Load(this, ref _artvaloratributoarticulobases);
        	set => _artvaloratributoarticulobases = value;
        }
 
        private ICollection<artvaloratributoarticulomaestro> _artvaloratributoarticulomaestros;
        public virtual ICollection<artvaloratributoarticulomaestro> artvaloratributoarticulomaestros
        {
        	get => LazyLoader.Load(this, ref _artvaloratributoarticulomaestros);
        	set => _artvaloratributoarticulomaestros = value;
        }
 
        private ICollection<artvariantecombinacion> _artvariantecombinaciones;
        public virtual ICollection<artvariantecombinacion> artvariantecombinaciones
        {
        	get => LazyLoader.Load(this, ref _artvariantecombinaciones);
        	set => _artvariantecombinaciones = value;
        }
 
        private empresa _empresa;
        public virtual empresa empresa
        {
        	// The company is loaded only when ShoudLoadNavigationProperty returns true. It
        	// receives the cached company's id (null when nothing is cached) and empresaID.
        	// Otherwise the cached field is returned as is.
        	get => ShoudLoadNavigationProperty<int?, int>(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
        	set => _empresa = value;
        }

        public artvalor()
        {
            // The collections start as empty HashSet instances so a newly built entity has
            // non-null backing fields. These setters raise no change notifications.
            artopcionesvalortipoatributos = new HashSet<artopcionesvalortipoatributo>();
            artvaloratributoarticulobases = new HashSet<artvaloratributoarticulobase>();
            artvaloratributoarticulomaestros = new HashSet<artvaloratributoarticulomaestro>();
            artvariantecombinaciones = new HashSet<artvariantecombinacion>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the four collections exist before the
        /// delegate is stored.
        /// </summary>
        public artvalor(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Private, and left null by the parameterless constructor. Every navigation getter in the
        /// class passes it to the Load extension.
        /// </summary>
        Action<object, string> LazyLoader { get; set; }
    }
}
