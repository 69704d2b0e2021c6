/*
 * Stores the text form of an attribute value for a company. It shares its primary key with the
 * matching artvalor: that navigation is checked against this row's own id, not a separate foreign
 * key.
 */
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ERP.Entities
{
    public class artvalortexto : BindableBase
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
        /// Free text. The setter accepts null and raises the change notification like the other
        /// scalars.
        /// </summary>
        private string _valortexto;
        public string valortexto 
        { 
        	get { return _valortexto; }
        	set 
        	{  
        		_valortexto = value;
				OnPropertyChanged(nameof(valortexto));
        	}
        }


        private artvalor _artvalor;
        public virtual artvalor artvalor
        {
        	// For example, with id 42 and a cached artvalor whose id is 42, both numbers go to
        	// ShoudLoadNavigationProperty. Changing id to 43 leaves _artvalor in place, and the
        	// check then receives 42 and 43.
        	get => ShoudLoadNavigationProperty<int?, int>(_artvalor?.id, id) ? LazyLoader.Load(this, ref _artvalor) : _artvalor;
        	set => _artvalor = value;
        }
 
        private empresa _empresa;
        public virtual empresa empresa
        {
        	get => ShoudLoadNavigationProperty<int?, int>(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
        	set => _empresa = value;
        }

        public artvalortexto()
        {
        }

        public artvalortexto(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        Action<object, string> LazyLoader { get; set; }
    }
}
