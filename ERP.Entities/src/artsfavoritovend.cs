/*
 * A bindable record that links a string seller key and a string article code under an integer
 * company key. Setters store their value and raise a notification named after the property. Three
 * navigation getters pass the cached object's key and the matching foreign key to
 * ShoudLoadNavigationProperty to decide whether to fetch through the injected loader.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities
{
    public class artsfavoritovend : BindableBase {

        /// <summary>
        /// Chains to the empty parameterless constructor, then keeps the loader; without it,
        /// LazyLoader stays null.
        /// </summary>
        public artsfavoritovend(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

		private int _id;

		public int id
		{
					get { return _id; }
					set{
						_id=value;
						OnPropertyChanged("id");
					}
		}

		/// <summary>
		/// A string key; the tercero navigation below resolves against it, not against a field
		/// named after tercero.
		/// </summary>
		private string _vendedorID;

		public string vendedorID
		{
					get { return _vendedorID; }
					set{
						_vendedorID=value;
						OnPropertyChanged("vendedorID");
					}
		}

		private string _articuloID;

		public string articuloID
		{
					get { return _articuloID; }
					set{
						_articuloID=value;
						OnPropertyChanged("articuloID");
					}
		}

		private int _empresaID;

		public int empresaID
		{
					get { return _empresaID; }
					set{
						_empresaID=value;
						OnPropertyChanged("empresaID");
					}
		}

        private articulo _articulo;

        public virtual articulo articulo
        {
            get
            {
                return this.ShoudLoadNavigationProperty(_articulo?.codigo, articuloID)
                    ? LazyLoader.Load(this, ref _articulo)
                    : _articulo;
            }
            set { _articulo = value; }
        }

        private empresa _empresa;

        public virtual empresa empresa
        {
            get
            {
                return this.ShoudLoadNavigationProperty(_empresa?.id, empresaID)
                    ? LazyLoader.Load(this, ref _empresa)
                    : _empresa;
            }
            set { _empresa = value; }
        }

        private tercero _tercero;

        public virtual tercero tercero
        {
            get
            {
                // The cached third party's id goes to the helper beside the vendedorID string;
                // with nothing cached, that id is null.
                return this.ShoudLoadNavigationProperty(_tercero?.id, vendedorID)
                    ? LazyLoader.Load(this, ref _tercero)
                    : _tercero;
            }
            // Assigning the third party leaves vendedorID unchanged and raises no notification.
            set { _tercero = value; }
        }

        public artsfavoritovend()
        {
        }
	    }
}
