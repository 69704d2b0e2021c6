/*
 * Holds one provart row as properties that each store a value and then raise a change notification
 * through BindableBase. It also holds references to articulo, empresa, tariva and tercero, and a
 * collection of provartdetalle rows. Each reference getter passes its cached object's key and the
 * matching foreign-key property to ShoudLoadNavigationProperty, and calls the injected LazyLoader
 * only when that returns true. Building through the delegate overload runs the parameterless
 * constructor first, so the detail collection exists before the loader is attached.
 */
using System;
using System.Collections.Generic;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public  class provart: BindableBase 
    {
        private int _id;
        /// <summary>
        /// Every setter here stores the value and raises OnPropertyChanged with its own property
        /// name, even when the new value equals the old one, and none of them validates its input.
        /// </summary>
        public int id { get { return _id; }
			set 
			{
				_id = value;
				OnPropertyChanged(nameof(id));
			}
		}
        private string _articuloID;
        public string articuloID { get { return _articuloID; }
			set 
			{
				_articuloID = value;
				OnPropertyChanged(nameof(articuloID));
			}
		}
        private string _proveedorID;
        public string proveedorID { get { return _proveedorID; }
			set 
			{
				_proveedorID = value;
				OnPropertyChanged(nameof(proveedorID));
			}
		}
        private string _refprovee;
        public string refprovee { get { return _refprovee; }
			set 
			{
				_refprovee = value;
				OnPropertyChanged(nameof(refprovee));
			}
		}
        /// <summary>
        /// The date and amounts on this type are nullable, so null stays distinct from zero or a
        /// default date; the same-named amounts on provartdetalle are non-nullable.
        /// </summary>
        private DateTime? _fecha;
        public DateTime? fecha { get { return _fecha; }
			set 
			{
				_fecha = value;
				OnPropertyChanged(nameof(fecha));
			}
		}
        private decimal? _vrcosto;
        public decimal? vrcosto { get { return _vrcosto; }
			set 
			{
				_vrcosto = value;
				OnPropertyChanged(nameof(vrcosto));
			}
		}
        private decimal? _vrcosto2;
        public decimal? vrcosto2 { get { return _vrcosto2; }
			set 
			{
				_vrcosto2 = value;
				OnPropertyChanged(nameof(vrcosto2));
			}
		}
        private decimal? _pdtoc1;
        public decimal? pdtoc1 { get { return _pdtoc1; }
			set 
			{
				_pdtoc1 = value;
				OnPropertyChanged(nameof(pdtoc1));
			}
		}
        private decimal? _pdtoc2;
        public decimal? pdtoc2 { get { return _pdtoc2; }
			set 
			{
				_pdtoc2 = value;
				OnPropertyChanged(nameof(pdtoc2));
			}
		}
        private decimal? _pdtoc3;
        public decimal? pdtoc3 { get { return _pdtoc3; }
			set 
			{
				_pdtoc3 = value;
				OnPropertyChanged(nameof(pdtoc3));
			}
		}
        private decimal? _pdtof1;
        public decimal? pdtof1 { get { return _pdtof1; }
			set 
			{
				_pdtof1 = value;
				OnPropertyChanged(nameof(pdtof1));
			}
		}
        private decimal? _pdtof2;
        public decimal? pdtof2 { get { return _pdtof2; }
			set 
			{
				_pdtof2 = value;
				OnPropertyChanged(nameof(pdtof2));
			}
		}
        private decimal? _pdtof3;
        public decimal? pdtof3 { get { return _pdtof3; }
			set 
			{
				_pdtof3 = value;
				OnPropertyChanged(nameof(pdtof3));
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
        /// <summary>
        /// fechadesde and fechahasta are non-nullable, so an unset one holds DateTime.MinValue, and
        /// nothing here checks that fechadesde comes before fechahasta.
        /// </summary>
        private DateTime _fechadesde;
        public DateTime fechadesde { get { return _fechadesde; }
			set 
			{
				_fechadesde = value;
				OnPropertyChanged(nameof(fechadesde));
			}
		}
        private DateTime _fechahasta;
        public DateTime fechahasta { get { return _fechahasta; }
			set 
			{
				_fechahasta = value;
				OnPropertyChanged(nameof(fechahasta));
			}
		}
        private bool _activo;
        public bool activo { get { return _activo; }
			set 
			{
				_activo = value;
				OnPropertyChanged(nameof(activo));
			}
		}
        private string _datosextra;
        public string datosextra { get { return _datosextra; }
			set 
			{
				_datosextra = value;
				OnPropertyChanged(nameof(datosextra));
			}
		}
        private bool _despachodirecto;
        public bool despachodirecto { get { return _despachodirecto; }
			set 
			{
				_despachodirecto = value;
				OnPropertyChanged(nameof(despachodirecto));
			}
		}
        /// <summary>
        /// vrcostoflete is non-nullable, and tarivafleteID is the key the tariva getter compares
        /// against.
        /// </summary>
        private decimal _vrcostoflete;
        public decimal vrcostoflete { get { return _vrcostoflete; }
			set 
			{
				_vrcostoflete = value;
				OnPropertyChanged(nameof(vrcostoflete));
			}
		}
        private string _tarivafleteID;
        public string tarivafleteID { get { return _tarivafleteID; }
			set 
			{
				_tarivafleteID = value;
				OnPropertyChanged(nameof(tarivafleteID));
			}
		}



        /// <summary>
        /// These are the backing fields for the navigations, and their public setters raise no
        /// change notification, unlike the scalar properties.
        /// </summary>
        private ICollection<provartdetalle> _provartdetalles;
        private articulo _articulo;
        private empresa _empresa;
        private tariva _tariva;
        private tercero _tercero;
        /// <summary>
        /// This delegate takes an object and a string and is set only by the overload constructor;
        /// after the parameterless constructor it stays null, yet every navigation getter still
        /// passes it to Load.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        /// <summary>
        /// This constructor chains to this() first, so InitializeCollections runs before the loader
        /// is stored.
        /// </summary>
        public provart(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        public provart()
        {
            // Seeds the detail collection as an empty HashSet so it is non-null before any load or
            // assignment.
            InitializeCollections();
        }

        public virtual ICollection<provartdetalle> provartdetalles
        {
            // Unlike the reference getters, this one calls Load on every read with no
            // ShoudLoadNavigationProperty check, and passes the backing field by ref so Load can
            // replace it.
            get { return LazyLoader.Load(this, ref _provartdetalles); }
            set { _provartdetalles = value; }
        }
        public virtual articulo articulo
        {
            // Compares the cached articulo's codigo, which is null when nothing is cached, with
            // articuloID. When the check returns true, Load fills _articulo by ref; otherwise the
            // cached value is returned, and it may be null.
            get { return ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) ? LazyLoader.Load(this, ref _articulo) : _articulo; }
            set { _articulo = value; }
        }
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
        public virtual tariva tariva
        {
            get { return ShoudLoadNavigationProperty(_tariva?.codigo, tarivafleteID) ? LazyLoader.Load(this, ref _tariva) : _tariva; }
            set { _tariva = value; }
        }
        public virtual tercero tercero
        {
            // The tercero reference is matched through proveedorID, so proveedorID is the value
            // compared with the cached tercero's id here.
            get { return ShoudLoadNavigationProperty(_tercero?.id, proveedorID) ? LazyLoader.Load(this, ref _tercero) : _tercero; }
            set { _tercero = value; }
        }
    	private void InitializeCollections()
        {
            _provartdetalles = new HashSet<provartdetalle>();
        }
    }
}
