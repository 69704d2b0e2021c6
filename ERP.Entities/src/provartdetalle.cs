/*
 * Holds one provartdetalle row as scalar properties that store a value and raise
 * OnPropertyChanged. It also holds references to ciudad, its parent provart and tariva, which are
 * resolved through the injected LazyLoader. Each reference getter passes its cached object's key
 * and the matching ID property to ShoudLoadNavigationProperty, and calls Load only when that
 * returns true. There are no collections, so the parameterless constructor does nothing.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public  class provartdetalle: BindableBase 
    {
        private int _id;
        public int id { get { return _id; }
			set 
			{
				_id = value;
				OnPropertyChanged(nameof(id));
			}
		}
        private int _provartID;
        /// <summary>
        /// provartID holds the parent provart's id, and the provart getter below compares it with
        /// the cached parent's id.
        /// </summary>
        public int provartID { get { return _provartID; }
			set 
			{
				_provartID = value;
				OnPropertyChanged(nameof(provartID));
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
        /// <summary>
        /// These dates are non-nullable, so an unset one is DateTime.MinValue, and no order between
        /// fechadesde and fechahasta is enforced here.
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
        /// <summary>
        /// The amounts here are non-nullable decimals, so a missing value reads as 0 rather than
        /// null, unlike the matching nullable properties on provart.
        /// </summary>
        private decimal _vrcosto;
        public decimal vrcosto { get { return _vrcosto; }
			set 
			{
				_vrcosto = value;
				OnPropertyChanged(nameof(vrcosto));
			}
		}
        private decimal _vrcosto2;
        public decimal vrcosto2 { get { return _vrcosto2; }
			set 
			{
				_vrcosto2 = value;
				OnPropertyChanged(nameof(vrcosto2));
			}
		}
        private decimal _pdtoc1;
        public decimal pdtoc1 { get { return _pdtoc1; }
			set 
			{
				_pdtoc1 = value;
				OnPropertyChanged(nameof(pdtoc1));
			}
		}
        private decimal _pdtoc2;
        public decimal pdtoc2 { get { return _pdtoc2; }
			set 
			{
				_pdtoc2 = value;
				OnPropertyChanged(nameof(pdtoc2));
			}
		}
        private decimal _pdtoc3;
        public decimal pdtoc3 { get { return _pdtoc3; }
			set 
			{
				_pdtoc3 = value;
				OnPropertyChanged(nameof(pdtoc3));
			}
		}
        private decimal _pdtof1;
        public decimal pdtof1 { get { return _pdtof1; }
			set 
			{
				_pdtof1 = value;
				OnPropertyChanged(nameof(pdtof1));
			}
		}
        private decimal _pdtof2;
        public decimal pdtof2 { get { return _pdtof2; }
			set 
			{
				_pdtof2 = value;
				OnPropertyChanged(nameof(pdtof2));
			}
		}
        private decimal _pdtof3;
        public decimal pdtof3 { get { return _pdtof3; }
			set 
			{
				_pdtof3 = value;
				OnPropertyChanged(nameof(pdtof3));
			}
		}
        private string _ciudadID;
        public string ciudadID { get { return _ciudadID; }
			set 
			{
				_ciudadID = value;
				OnPropertyChanged(nameof(ciudadID));
			}
		}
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



        private ciudad _ciudad;
        private provart _provart;
        private tariva _tariva;
        /// <summary>
        /// This is set only by the overload constructor and is null after the parameterless one.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }
        public provartdetalle(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        public provartdetalle()
        {
        }

        public virtual ciudad ciudad
        {
            get { return ShoudLoadNavigationProperty(_ciudad?.codigo, ciudadID) ? LazyLoader.Load(this, ref _ciudad) : _ciudad; }
            set { _ciudad = value; }
        }
        public virtual provart provart
        {
            // _provart?.id is an int? while provartID is an int, so with nothing cached the check
            // receives null against, for example, 5.
            get { return ShoudLoadNavigationProperty(_provart?.id, provartID) ? LazyLoader.Load(this, ref _provart) : _provart; }
            set { _provart = value; }
        }
        public virtual tariva tariva
        {
            // Resolved by tarivafleteID, the same key name provart uses for its own tariva
            // reference.
            get { return ShoudLoadNavigationProperty(_tariva?.codigo, tarivafleteID) ? LazyLoader.Load(this, ref _tariva) : _tariva; }
            set { _tariva = value; }
        }
    }
}
