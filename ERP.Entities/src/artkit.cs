/*
 * A bindable record that pairs a kit article code with a component article code. It also holds
 * decimal quantity and value, an optional presentation key, a long base-article key, a company
 * key, and creator and modifier names with timestamps. Scalar setters store their value and raise
 * a notification named after the property. Five navigation getters each pass the cached object's
 * key and one foreign key to ShoudLoadNavigationProperty, which decides whether to fetch through
 * the injected loader or return the cached object.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities
{
    public class artkit : BindableBase {

        /// <summary>
        /// Chains to the empty parameterless constructor, then keeps the loader shared by the five
        /// navigation getters.
        /// </summary>
        public artkit(Action<object, string> lazyLoader)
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

		private string _kitID;

		public string kitID
		{
					get { return _kitID; }
					set{
						_kitID=value;
						OnPropertyChanged("kitID");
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

		/// <summary>
		/// Any decimal is accepted, including zero or a negative value; nothing in this class
		/// validates it.
		/// </summary>
		private decimal _cantidad;

		public decimal cantidad
		{
					get { return _cantidad; }
					set{
						_cantidad=value;
						OnPropertyChanged("cantidad");
					}
		}

		private string _descripcion;

		public string descripcion
		{
					get { return _descripcion; }
					set{
						_descripcion=value;
						OnPropertyChanged("descripcion");
					}
		}

		/// <summary>
		/// Nullable. For example, presentacionID null with nothing cached gives the helper (null,
		/// null), while presentacionID 7 with nothing cached gives (null, 7).
		/// </summary>
		private int? _presentacionID;

		public int? presentacionID
		{
					get { return _presentacionID; }
					set{
						_presentacionID=value;
						OnPropertyChanged("presentacionID");
					}
		}

		private decimal _valor;

		public decimal valor
		{
					get { return _valor; }
					set{
						_valor=value;
						OnPropertyChanged("valor");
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

		/// <summary>
		/// The articulobase navigation resolves against this long, passing it to the helper beside
		/// the cached base article's long id.
		/// </summary>
		private long _articulobasevarianteID;

		public long articulobasevarianteID
		{
					get { return _articulobasevarianteID; }
					set{
						_articulobasevarianteID=value;
						OnPropertyChanged("articulobasevarianteID");
					}
		}

		/// <summary>
		/// The audit fields are plain values; nothing in this class fills them on creation or
		/// change.
		/// </summary>
		private string _creadopor;

		public string creadopor
		{
					get { return _creadopor; }
					set{
						_creadopor=value;
						OnPropertyChanged("creadopor");
					}
		}

		private DateTime? _fcreo;

		public DateTime? fcreo
		{
					get { return _fcreo; }
					set{
						_fcreo=value;
						OnPropertyChanged("fcreo");
					}
		}

		private string _modifipor;

		public string modifipor
		{
					get { return _modifipor; }
					set{
						_modifipor=value;
						OnPropertyChanged("modifipor");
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
                return this.ShoudLoadNavigationProperty(_articulo?.codigo, articuloID)
                    ? LazyLoader.Load(this, ref _articulo)
                    : _articulo;
            }
            set { _articulo = value; }
        }

        private articulo _kit;

        public virtual articulo kit
        {
            get
            {
                // kit has the same type as articulo above but is keyed by kitID, so the kit
                // article and the component article are cached and loaded independently.
                return this.ShoudLoadNavigationProperty(_kit?.codigo, kitID)
                    ? LazyLoader.Load(this, ref _kit)
                    : _kit;
            }
            // Assigning the kit leaves kitID as it was and raises no notification.
            set { _kit = value; }
        }

        private articulobase _articulobase;

        public virtual articulobase articulobase
        {
            get
            {
                return this.ShoudLoadNavigationProperty(_articulobase?.id, articulobasevarianteID)
                    ? LazyLoader.Load(this, ref _articulobase)
                    : _articulobase;
            }
            set { _articulobase = value; }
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

        private presentacion _presentacion;

        public virtual presentacion presentacion
        {
            get
            {
                return this.ShoudLoadNavigationProperty(_presentacion?.id, presentacionID)
                    ? LazyLoader.Load(this, ref _presentacion)
                    : _presentacion;
            }
            set { _presentacion = value; }
        }

        public artkit()
        {
        }
	    }
}
