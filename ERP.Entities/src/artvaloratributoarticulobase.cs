/*
 * Links a base article (articulobaseID), an attribute and one of its values within a company. Each
 * of the four references has a navigation property. Each getter passes the cached object's id and
 * the matching key field to ShoudLoadNavigationProperty and calls LazyLoader.Load only when that
 * returns true. The setters store the object without touching the key fields.
 */
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ERP.Entities
{
    public class artvaloratributoarticulobase : BindableBase
    {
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
        /// <summary>
        /// This key is a long, so the articulobase navigation uses long?/long type arguments while
        /// the int keys use int?/int.
        /// </summary>
        private long _articulobaseID;
        public long articulobaseID 
        { 
        	get { return _articulobaseID; }
        	set 
        	{  
        		_articulobaseID = value;
				OnPropertyChanged(nameof(articulobaseID));
        	}
        }
        private int _atributoID;
        public int atributoID 
        { 
        	get { return _atributoID; }
        	set 
        	{  
        		_atributoID = value;
				OnPropertyChanged(nameof(atributoID));
        	}
        }
        private int _valorID;
        public int valorID 
        { 
        	get { return _valorID; }
        	set 
        	{  
        		_valorID = value;
				OnPropertyChanged(nameof(valorID));
        	}
        }

        private artatributo _artatributo;
        public virtual artatributo artatributo
        {
        	// Changing atributoID does not clear _artatributo. The getter hands both the cached id
        	// and the current key to ShoudLoadNavigationProperty, which decides whether Load runs.
        	get => ShoudLoadNavigationProperty<int?, int>(_artatributo?.id, atributoID) ? LazyLoader.Load(this, ref _artatributo) : _artatributo;
        	set => _artatributo = value;
        }
 
        private articulobase _articulobase;
        public virtual articulobase articulobase
        {
        	get => ShoudLoadNavigationProperty<long?, long>(_articulobase?.id, articulobaseID) ? LazyLoader.Load(this, ref _articulobase) : _articulobase;
        	// Assigning an article here leaves articulobaseID unchanged. The key and the object
        	// can differ until the key is set as well.
        	set => _articulobase = value;
        }
 
        private artvalor _artvalor;
        public virtual artvalor artvalor
        {
        	get => ShoudLoadNavigationProperty<int?, int>(_artvalor?.id, valorID) ? LazyLoader.Load(this, ref _artvalor) : _artvalor;
        	set => _artvalor = value;
        }
 
        private empresa _empresa;
        public virtual empresa empresa
        {
        	get => ShoudLoadNavigationProperty<int?, int>(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
        	set => _empresa = value;
        }

        /// <summary>
        /// Does no setup and leaves LazyLoader null. Only the overload below assigns it.
        /// </summary>
        public artvaloratributoarticulobase()
        {
        }

        public artvaloratributoarticulobase(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        Action<object, string> LazyLoader { get; set; }
    }
}
