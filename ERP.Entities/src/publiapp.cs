/*
 * Holds one publiapp row as bindable properties that raise OnPropertyChanged on each set, plus a
 * single empresa reference resolved lazily from empresaID.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public  class publiapp: BindableBase 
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
        private string _aplicacion;
        public string aplicacion { get { return _aplicacion; }
			set 
			{
				_aplicacion = value;
				OnPropertyChanged(nameof(aplicacion));
			}
		}
        /// <summary>
        /// version and empresasautorizadas are kept as raw strings, and nothing here parses or
        /// compares them.
        /// </summary>
        private string _version;
        public string version { get { return _version; }
			set 
			{
				_version = value;
				OnPropertyChanged(nameof(version));
			}
		}
        private string _empresasautorizadas;
        public string empresasautorizadas { get { return _empresasautorizadas; }
			set 
			{
				_empresasautorizadas = value;
				OnPropertyChanged(nameof(empresasautorizadas));
			}
		}
        /// <summary>
        /// A plain flag: setting it only stores the value and notifies.
        /// </summary>
        private bool _actualizacionauto;
        public bool actualizacionauto { get { return _actualizacionauto; }
			set 
			{
				_actualizacionauto = value;
				OnPropertyChanged(nameof(actualizacionauto));
			}
		}

    	


        private empresa _empresa;
        private Action<object, string> LazyLoader { get; set; }
        public publiapp(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        public publiapp()
        {
        }

        public virtual empresa empresa
        {
            // Loads through LazyLoader only when ShoudLoadNavigationProperty returns true for the
            // cached empresa's id and empresaID. Otherwise it returns the cached value, which may
            // be null.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    }
}
