/*
 * Holds one refarchivo row that describes a stored item by size, category, name, type and uri,
 * plus the collection of refarchivoadjunto rows tied to it. The parameterless constructor seeds
 * that collection as an empty HashSet. The delegate constructor runs that constructor first and
 * then stores the loader that the collection getter calls on every read.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public  class refarchivo: BindableBase 
    {
        private int _id;
        public int id { get { return _id; }
			set 
			{
				_id = value;
				OnPropertyChanged(nameof(id));
			}
		}
        /// <summary>
        /// tamano is a long, so values above int.MaxValue (2,147,483,647) fit.
        /// </summary>
        private long _tamano;
        public long tamano { get { return _tamano; }
			set 
			{
				_tamano = value;
				OnPropertyChanged(nameof(tamano));
			}
		}
        private string _categoria;
        public string categoria { get { return _categoria; }
			set 
			{
				_categoria = value;
				OnPropertyChanged(nameof(categoria));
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
        private string _tipo;
        public string tipo { get { return _tipo; }
			set 
			{
				_tipo = value;
				OnPropertyChanged(nameof(tipo));
			}
		}
        private string _uri;
        public string uri { get { return _uri; }
			set 
			{
				_uri = value;
				OnPropertyChanged(nameof(uri));
			}
		}
        /// <summary>
        /// uriesabsoluto is a separate flag stored next to uri, and nothing here checks it against
        /// the uri text.
        /// </summary>
        private bool _uriesabsoluto;
        public bool uriesabsoluto { get { return _uriesabsoluto; }
			set 
			{
				_uriesabsoluto = value;
				OnPropertyChanged(nameof(uriesabsoluto));
			}
		}



        private ICollection<refarchivoadjunto> _refarchivoadjuntos;
        private Action<object, string> LazyLoader { get; set; }
        public refarchivo(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        public refarchivo()
        {
            InitializeCollections();
        }

        public virtual ICollection<refarchivoadjunto> refarchivoadjuntos
        {
            // There is no ShoudLoadNavigationProperty check here: every read goes through Load
            // with the backing field passed by ref.
            get { return LazyLoader.Load(this, ref _refarchivoadjuntos); }
            set { _refarchivoadjuntos = value; }
        }
    	private void InitializeCollections()
        {
            _refarchivoadjuntos = new HashSet<refarchivoadjunto>();
        }
    }
}
