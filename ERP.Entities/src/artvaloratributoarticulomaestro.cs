/*
 * Records which attribute value applies to a master article in a company, holding keys for the
 * article (articulobasemaestroID), attribute, value and company. Each key has a navigation
 * property. A navigation is fetched through LazyLoader.Load only when ShoudLoadNavigationProperty,
 * given the cached object's id and the key field, returns true. Otherwise the cached object is
 * returned. Setting a navigation never updates its key.
 */
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ERP.Entities
{
    public class artvaloratributoarticulomaestro : BindableBase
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
        /// This long key resolves to an articulobase entity through the articulobase navigation
        /// below.
        /// </summary>
        private long _articulobasemaestroID;
        public long articulobasemaestroID 
        { 
        	get { return _articulobasemaestroID; }
        	set 
        	{  
        		_articulobasemaestroID = value;
				OnPropertyChanged(nameof(articulobasemaestroID));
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
        	get => ShoudLoadNavigationProperty<int?, int>(_artatributo?.id, atributoID) ? LazyLoader.Load(this, ref _artatributo) : _artatributo;
        	set => _artatributo = value;
        }
 
        private articulobase _articulobase;
        public virtual articulobase articulobase
        {
        	// The key checked here is articulobasemaestroID. For example, a cached article with id
        	// 5 and a key of 8 both go to the check, and the result decides whether the cached
        	// article is kept or Load runs.
        	get => ShoudLoadNavigationProperty<long?, long>(_articulobase?.id, articulobasemaestroID) ? LazyLoader.Load(this, ref _articulobase) : _articulobase;
        	set => _articulobase = value;
        }
 
        private artvalor _artvalor;
        public virtual artvalor artvalor
        {
        	// Same pattern for the value reference, keyed by valorID against the cached artvalor's
        	// int id.
        	get => ShoudLoadNavigationProperty<int?, int>(_artvalor?.id, valorID) ? LazyLoader.Load(this, ref _artvalor) : _artvalor;
        	set => _artvalor = value;
        }
 
        private empresa _empresa;
        public virtual empresa empresa
        {
        	get => ShoudLoadNavigationProperty<int?, int>(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
        	set => _empresa = value;
        }

        public artvaloratributoarticulomaestro()
        {
        }

        /// <summary>
        /// Chains to the empty parameterless constructor, then stores the delegate that every
        /// navigation getter in the class uses.
        /// </summary>
        public artvaloratributoarticulomaestro(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        Action<object, string> LazyLoader { get; set; }
    }
}
