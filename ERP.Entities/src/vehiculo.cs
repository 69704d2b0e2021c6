/*
 * Holds one vehicle record: plate, type and carrier keys, capacity and weight integers and a
 * company key, all bindable, plus four navigations read on demand through the injected delegate.
 * The constructor gives the delivery-plan collection an empty HashSet so it is never null on a new
 * instance, and ToString returns the plate.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class vehiculo : BindableBase
    {
        public vehiculo(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        private string _placa;
        private int _tipovehiculoID;
        private string _transportaID;
        private int _capacicarga;
        private int _pesovacio;
        private int _pesomaxbascu;
        private int _capacargabascu;
        private int _empresaID;
        /// <summary>
        /// Starts as an empty HashSet assigned by the constructor, not null.
        /// </summary>
        private ICollection<planientrega> _planientregas;
        private empresa _empresa;
        private tercero _tercero;
        private tipovehiculo _tipovehiculo;

        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public string placa
        {
            get { return _placa; }
            set
            {
                _placa = value;
                OnPropertyChanged("placa");
            }
        }

        public int tipovehiculoID
        {
            get { return _tipovehiculoID; }
            set
            {
                _tipovehiculoID = value;
                OnPropertyChanged("tipovehiculoID");
            }
        }

        public string transportaID
        {
            get { return _transportaID; }
            set
            {
                _transportaID = value;
                OnPropertyChanged("transportaID");
            }
        }

        public int capacicarga
        {
            get { return _capacicarga; }
            set
            {
                _capacicarga = value;
                OnPropertyChanged("capacicarga");
            }
        }

        public int pesovacio
        {
            get { return _pesovacio; }
            set
            {
                _pesovacio = value;
                OnPropertyChanged("pesovacio");
            }
        }

        public int pesomaxbascu
        {
            get { return _pesomaxbascu; }
            set
            {
                _pesomaxbascu = value;
                OnPropertyChanged("pesomaxbascu");
            }
        }

        public int capacargabascu
        {
            get { return _capacargabascu; }
            set
            {
                _capacargabascu = value;
                OnPropertyChanged("capacargabascu");
            }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public virtual ICollection<planientrega> planientregas
        {
            // Unlike the single-entity navigations, this call passes no
            // ShoudLoadNavigationProperty result to Load.
            get => LazyLoader.Load(this, ref _planientregas);
            set => _planientregas = value;
        }

        public virtual empresa empresa
        {
            // Compares the cached company's id, or null when none is cached, with empresaID to
            // produce the third argument for Load.
            get => LazyLoader.Load(this, ref _empresa, ShoudLoadNavigationProperty(_empresa?.id, empresaID));
            set => _empresa = value;
        }

        public virtual tercero tercero
        {
            // The tercero navigation is matched against the string transportaID, since the class
            // has no field named terceroID.
            get => LazyLoader.Load(this, ref _tercero, ShoudLoadNavigationProperty(_tercero?.id, transportaID));
            set => _tercero = value;
        }

        public virtual tipovehiculo tipovehiculo
        {
            get => LazyLoader.Load(this, ref _tipovehiculo, ShoudLoadNavigationProperty(_tipovehiculo?.id, tipovehiculoID));
            set => _tipovehiculo = value;
        }

        /// <summary>
        /// Assigns through the planientregas setter, which only stores the field, so no load runs
        /// during construction; with the lazyLoader constructor this runs before LazyLoader is
        /// assigned.
        /// </summary>
        public vehiculo() => planientregas = new HashSet<planientrega>();

        /// <summary>
        /// Returns placa as is, so any display that relies on ToString shows the plate, and gets
        /// null while placa is unset.
        /// </summary>
        public override string ToString() => placa;
    }
}
