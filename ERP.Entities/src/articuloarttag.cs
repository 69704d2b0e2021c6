/*
 * A bindable record that links a string article code to an integer tag key under an integer
 * company key, with a nullable update time. Each scalar setter stores its value and then raises a
 * change notification carrying the property's name. Each of the three navigation getters passes
 * the cached object's key and the matching foreign key to ShoudLoadNavigationProperty, then either
 * calls the injected loader or returns the cached object.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities
{
    public class articuloarttag : BindableBase {

        /// <summary>
        /// Chains to the parameterless constructor first and then keeps the loader. Instances made
        /// without it leave LazyLoader null, and the navigation getters pass that null to Load.
        /// </summary>
        public articuloarttag(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

		private int _id;

		public int id
		{
					get { return _id; }
					// The notification fires on every assignment, with no check that the value
					// actually changed.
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

		private string _articuloID;

		public string articuloID
		{
					get { return _articuloID; }
					set{
						_articuloID=value;
						OnPropertyChanged("articuloID");
					}
		}

		private int _arttagID;

		public int arttagID
		{
					get { return _arttagID; }
					set{
						_arttagID=value;
						OnPropertyChanged("arttagID");
					}
		}

		private DateTime? _fupdate;

		public DateTime? fupdate
		{
					get { return _fupdate; }
					set{
						_fupdate=value;
						OnPropertyChanged("fupdate");
					}
		}

        private articulo _articulo;

        public virtual articulo articulo
        {
            get
            {
                // The article is matched through its codigo string rather than an id, so when
                // nothing is cached the helper receives null beside articuloID.
                return this.ShoudLoadNavigationProperty(_articulo?.codigo, articuloID)
                    ? LazyLoader.Load(this, ref _articulo)
                    : _articulo;
            }
            // Assigning the navigation only stores the field: articuloID is not updated and no
            // change notification is raised.
            set { _articulo = value; }
        }

        private arttag _arttag;

        public virtual arttag arttag
        {
            get
            {
                return this.ShoudLoadNavigationProperty(_arttag?.id, arttagID)
                    ? LazyLoader.Load(this, ref _arttag)
                    : _arttag;
            }
            set { _arttag = value; }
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

        public articuloarttag()
        {
        }
	    }
}
