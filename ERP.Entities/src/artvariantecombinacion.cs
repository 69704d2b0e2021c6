/*
 * Describes one attribute-value pair of an article variant within a company, with an optional
 * external code. Keys are plain scalars with change notification. The article, attribute, value
 * and company objects come from LazyLoader.Load when ShoudLoadNavigationProperty, given the cached
 * id and the key, returns true. Otherwise they come from the cached field.
 */
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ERP.Entities
{
    public class artvariantecombinacion : BindableBase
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
        /// Long key naming the variant's article. The articulobase navigation resolves it, not a
        /// field named articulobaseID.
        /// </summary>
        private long _articulobasevarianteID;
        public long articulobasevarianteID 
        { 
        	get { return _articulobasevarianteID; }
        	set 
        	{  
        		_articulobasevarianteID = value;
				OnPropertyChanged(nameof(articulobasevarianteID));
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
        /// <summary>
        /// Free-form string. The setter performs no length or format check and accepts null.
        /// </summary>
        private string _codigo_externo;
        public string codigo_externo 
        { 
        	get { return _codigo_externo; }
        	set 
        	{  
        		_codigo_externo = value;
				OnPropertyChanged(nameof(codigo_externo));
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
        	// Uses long?/long because article ids are long. For example, a cached article with id
        	// 7 and articulobasevarianteID 9 are both passed to the check, and the cached article
        	// is returned unless the check returns true.
        	get => ShoudLoadNavigationProperty<long?, long>(_articulobase?.id, articulobasevarianteID) ? LazyLoader.Load(this, ref _articulobase) : _articulobase;
        	set => _articulobase = value;
        }
 
        private artvalor _artvalor;
        public virtual artvalor artvalor
        {
        	// The value reference follows the same rule with int keys, comparing the cached
        	// artvalor id against valorID.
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
        /// Sets up nothing. The delegate-taking overload is the only one that provides LazyLoader.
        /// </summary>
        public artvariantecombinacion()
        {
        }

        public artvariantecombinacion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        Action<object, string> LazyLoader { get; set; }
    }
}
