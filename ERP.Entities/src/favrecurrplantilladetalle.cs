/*
 * Holds one line of a favrecurrplantilla: an articulo code, a cantidadpres quantity, a valor
 * amount and a second articulo code in recursoID. Setters store the value and then notify by name.
 * Two navigations point at the articulo type, and each is compared by codigo against its own
 * string key. The parent plantilla is compared by id against favrecurrplantillaID, and each
 * navigation loads through the delegate only when ShoudLoadNavigationProperty allows it.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class favrecurrplantilladetalle : BindableBase
    {
        public favrecurrplantilladetalle(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        private int _favrecurrplantillaID;
        public int favrecurrplantillaID
        {
            get { return _favrecurrplantillaID; }
            set
            {
                _favrecurrplantillaID = value;
                OnPropertyChanged("favrecurrplantillaID");
            }
        }

        private string _articuloID;
        public string articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }

        /// <summary>
        /// cantidadpres and valor are independent decimals, and no total is computed from them
        /// here.
        /// </summary>
        private decimal _cantidadpres;
        public decimal cantidadpres
        {
            get { return _cantidadpres; }
            set
            {
                _cantidadpres = value;
                OnPropertyChanged("cantidadpres");
            }
        }

        private decimal _valor;
        public decimal valor
        {
            get { return _valor; }
            set
            {
                _valor = value;
                OnPropertyChanged("valor");
            }
        }

        /// <summary>
        /// recursoID is a second articulo key, kept separate from articuloID, and nothing here
        /// stops both from naming the same articulo.
        /// </summary>
        private string _recursoID;
        public string recursoID
        {
            get { return _recursoID; }
            set
            {
                _recursoID = value;
                OnPropertyChanged("recursoID");
            }
        }

        private articulo _articulo_articuloID;
        public virtual articulo articulo_articuloID
        {
            // The string passed to Load is articulo_articuloID, not articulo, and it must match
            // the property name.
            get { if (!ShoudLoadNavigationProperty(_articulo_articuloID?.codigo, articuloID)) return _articulo_articuloID; return LazyLoader.Load(this, ref _articulo_articuloID, "articulo_articuloID"); }
            set { _articulo_articuloID = value; }
        }

        private articulo _recurso;
        public virtual articulo recurso
        {
            // This uses the same articulo type as above but is keyed by recursoID, so the two
            // cached fields are independent.
            get { if (!ShoudLoadNavigationProperty(_recurso?.codigo, recursoID)) return _recurso; return LazyLoader.Load(this, ref _recurso, "recurso"); }
            set { _recurso = value; }
        }

        private favrecurrplantilla _favrecurrplantilla;
        public virtual favrecurrplantilla favrecurrplantilla
        {
            // favrecurrplantillaID is a non-nullable int, so a new line passes 0 as the expected
            // key until it is set.
            get { if (!ShoudLoadNavigationProperty(_favrecurrplantilla?.id, favrecurrplantillaID)) return _favrecurrplantilla; return LazyLoader.Load(this, ref _favrecurrplantilla, "favrecurrplantilla"); }
            set { _favrecurrplantilla = value; }
        }

        public favrecurrplantilladetalle()
        {
        }
    }
}
