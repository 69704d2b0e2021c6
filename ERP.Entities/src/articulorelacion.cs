/*
 * A bindable record that relates two articles, each named by a string code, through a long
 * relation-type key under a company key. Scalar setters store their value and raise a
 * notification. Each of the four navigation getters passes the cached object's key and its own
 * foreign key to ShoudLoadNavigationProperty to choose between the injected loader and the cached
 * object.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities
{
    public class articulorelacion : BindableBase {

        /// <summary>
        /// Runs the empty parameterless constructor, then keeps the loader used by all four
        /// navigation getters.
        /// </summary>
        public articulorelacion(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

		private long _id;

		public long id
		{
					get { return _id; }
					set{
						_id=value;
						OnPropertyChanged("id");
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

		private string _articulo1ID;

		public string articulo1ID
		{
					get { return _articulo1ID; }
					set{
						_articulo1ID=value;
						OnPropertyChanged("articulo1ID");
					}
		}

		/// <summary>
		/// A long, matching the long id of articulotiporelacion that the navigation below passes to
		/// the helper beside it.
		/// </summary>
		private long _articulotiporelacionID;

		public long articulotiporelacionID
		{
					get { return _articulotiporelacionID; }
					set{
						_articulotiporelacionID=value;
						OnPropertyChanged("articulotiporelacionID");
					}
		}

		private string _articulo2ID;

		public string articulo2ID
		{
					get { return _articulo2ID; }
					set{
						_articulo2ID=value;
						OnPropertyChanged("articulo2ID");
					}
		}

        private articulo _articulo1;

        public virtual articulo articulo1
        {
            get
            {
                // articulo1 and articulo2 share a type but keep separate fields and keys.
                // Resolving one leaves the other untouched, and each passes its own cached codigo
                // and ID string to the helper.
                return this.ShoudLoadNavigationProperty(_articulo1?.codigo, articulo1ID)
                    ? LazyLoader.Load(this, ref _articulo1)
                    : _articulo1;
            }
            // The setter neither writes articulo1ID nor raises a notification, so the key and the
            // cached article can drift apart.
            set { _articulo1 = value; }
        }

        private articulo _articulo2;

        public virtual articulo articulo2
        {
            get
            {
                return this.ShoudLoadNavigationProperty(_articulo2?.codigo, articulo2ID)
                    ? LazyLoader.Load(this, ref _articulo2)
                    : _articulo2;
            }
            set { _articulo2 = value; }
        }

        private articulotiporelacion _articulotiporelacion;

        public virtual articulotiporelacion articulotiporelacion
        {
            get
            {
                return this.ShoudLoadNavigationProperty(_articulotiporelacion?.id, articulotiporelacionID)
                    ? LazyLoader.Load(this, ref _articulotiporelacion)
                    : _articulotiporelacion;
            }
            set { _articulotiporelacion = value; }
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

        public articulorelacion()
        {
        }
	    }
}
