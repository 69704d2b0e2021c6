/*
 * Holds one razonventa row keyed by the string codigo rather than an int id, with nombre,
 * empresaID and an empresa reference resolved lazily.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public  class razonventa: BindableBase 
    {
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
        private int _empresaID;
        public int empresaID { get { return _empresaID; }
			set 
			{
				_empresaID = value;
				OnPropertyChanged(nameof(empresaID));
			}
		}

    	


        private empresa _empresa;
        private Action<object, string> LazyLoader { get; set; }
        public razonventa(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        public razonventa()
        {
        }

        public virtual empresa empresa
        {
            // Checks the cached empresa's id, or null, against empresaID, and only on true does
            // Load fill _empresa by ref.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    }
}
