/*
 * Holds one proyecto row: id, empresaID, codigo, nombre and areadatosID are bindable properties
 * that raise OnPropertyChanged on every set. It also holds areadatos and empresa references, which
 * are loaded on demand through the injected LazyLoader only when ShoudLoadNavigationProperty
 * returns true for the cached key and the matching ID property.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public  class proyecto: BindableBase 
    {
        private int _id;
        public int id { get { return _id; }
			set 
			{
				_id = value;
				OnPropertyChanged(nameof(id));
			}
		}
        private int _empresaID;
        public int empresaID { get { return _empresaID; }
			set 
			{
				_empresaID = value;
				OnPropertyChanged(nameof(empresaID));
			}
		}
        private string _codigo;
        public string codigo { get { return _codigo; }
			set 
			{
				_codigo = value;
				OnPropertyChanged(nameof(codigo));
			}
		}
        private string _nombre;
        public string nombre { get { return _nombre; }
			set 
			{
				_nombre = value;
				OnPropertyChanged(nameof(nombre));
			}
		}
        private int _areadatosID;
        public int areadatosID { get { return _areadatosID; }
			set 
			{
				_areadatosID = value;
				OnPropertyChanged(nameof(areadatosID));
			}
		}

    	


        private areadatos _areadatos;
        private empresa _empresa;
        /// <summary>
        /// This is null when the object is built with the parameterless constructor.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        public proyecto(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        public proyecto()
        {
        }

        public virtual areadatos areadatos
        {
            get { return ShoudLoadNavigationProperty(_areadatos?.id, areadatosID) ? LazyLoader.Load(this, ref _areadatos) : _areadatos; }
            set { _areadatos = value; }
        }
        public virtual empresa empresa
        {
            // Compares the cached empresa's id, or null when nothing is cached, with empresaID
            // before deciding whether to call Load.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    }
}
