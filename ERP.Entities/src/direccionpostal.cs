/*
 * Holds one record with a long id, a required dircontactbaseID, street parts, a direccion string,
 * decimal latitud and longitud, and a validodesde/validohasta date pair. It also stores a string
 * ciudadID, codigopostal and codigoexterno, and each scalar passes its own name to
 * OnPropertyChanged when set. Two separate documento collections, a gspedidoservicio collection,
 * and single ciudad and dircontactbase objects are read through an injected loader delegate. The
 * parameterless constructor gives the three collections empty HashSets, and the loader overload
 * runs it first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
namespace ERP.Entities
{
    public class direccionpostal : BindableBase
    {
        private long _id;
        private long _dircontactbaseID;
        private string _calle;
        private string _numcalle;
        private string _direccion;
        /// <summary>
        /// latitud and longitud are plain decimals with no range check, and both default to 0 when
        /// never set.
        /// </summary>
        private decimal _latitud;
        private decimal _longitud;
        /// <summary>
        /// Both dates are non-nullable, so an unset bound reads as DateTime.MinValue. The setters
        /// do not check that validodesde falls before validohasta.
        /// </summary>
        private DateTime _validodesde;
        private DateTime _validohasta;
        private string _ciudadID;
        private string _codigopostal;
        private string _codigoexterno;
        /// <summary>
        /// The two documento collections use separate fields and separate HashSets, so adding to
        /// one does not touch the other.
        /// </summary>
        private ICollection<documento> _documentos_direccionpostalcobroID;
        private ICollection<documento> _documentos_direccionpostalenvioID;
        private ICollection<gspedidoservicio> _gspedidoservicios;
        private ciudad _ciudad;
        private dircontactbase _dircontactbase;
        /// <summary>
        /// Chaining to this() creates the three HashSets before LazyLoader is stored.
        /// </summary>
        public direccionpostal(Action<object, string> lazyLoader) : this(){
            
            this.LazyLoader = lazyLoader; 
        }
        private Action<object, string> LazyLoader { get; set; }
        public long id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public long dircontactbaseID
        {
            get { return _dircontactbaseID; }
            set
            {
                _dircontactbaseID = value;
                OnPropertyChanged("dircontactbaseID");
            }
        }
        public string calle
        {
            get { return _calle; }
            set
            {
                _calle = value;
                OnPropertyChanged("calle");
            }
        }
        public string numcalle
        {
            get { return _numcalle; }
            set
            {
                _numcalle = value;
                OnPropertyChanged("numcalle");
            }
        }
        public string direccion
        {
            get { return _direccion; }
            set
            {
                _direccion = value;
                OnPropertyChanged("direccion");
            }
        }
        public decimal latitud
        {
            get { return _latitud; }
            set
            {
                _latitud = value;
                OnPropertyChanged("latitud");
            }
        }
        public decimal longitud
        {
            get { return _longitud; }
            set
            {
                _longitud = value;
                OnPropertyChanged("longitud");
            }
        }
        public DateTime validodesde
        {
            get { return _validodesde; }
            set
            {
                _validodesde = value;
                OnPropertyChanged("validodesde");
            }
        }
        public DateTime validohasta
        {
            get { return _validohasta; }
            set
            {
                _validohasta = value;
                OnPropertyChanged("validohasta");
            }
        }
        public string ciudadID
        {
            get { return _ciudadID; }
            set
            {
                _ciudadID = value;
                OnPropertyChanged("ciudadID");
            }
        }
        public string codigopostal
        {
            get { return _codigopostal; }
            set
            {
                _codigopostal = value;
                OnPropertyChanged("codigopostal");
            }
        }
        public string codigoexterno
        {
            get { return _codigoexterno; }
            set
            {
                _codigoexterno = value;
                OnPropertyChanged("codigoexterno");
            }
        }
        public virtual ICollection<documento> documentos_direccionpostalcobroID
        {
            get
            {
                // Every read goes to Load with this collection's own field by ref, so each of the
                // two documento collections is handled on its own.
                return LazyLoader.Load(this, ref _documentos_direccionpostalcobroID);
            }
            set
            {
                _documentos_direccionpostalcobroID = value;
            }
        }
        public virtual ICollection<documento> documentos_direccionpostalenvioID
        {
            get
            {
                return LazyLoader.Load(this, ref _documentos_direccionpostalenvioID);
            }
            set
            {
                _documentos_direccionpostalenvioID = value;
            }
        }
        public virtual ICollection<gspedidoservicio> gspedidoservicios
        {
            get
            {
                return LazyLoader.Load(this, ref _gspedidoservicios);
            }
            set
            {
                _gspedidoservicios = value;
            }
        }
        public virtual ciudad ciudad
        {
            get
            {
                // ciudad is matched on its codigo against the string ciudadID. For example, with
                // nothing cached and ciudadID "05001", the call receives (null, "05001").
                if (!ShoudLoadNavigationProperty<string, string>(_ciudad?.codigo, _ciudadID))
                {
                    return _ciudad;
                }
                return LazyLoader.Load(this, ref _ciudad);
            }
            set
            {
                _ciudad = value;
            }
        }
        public virtual dircontactbase dircontactbase
        {
            get
            {
                // The cached id arrives as long? (null when empty) against the non-nullable
                // dircontactbaseID, so this key is always a value, never null.
                if (!ShoudLoadNavigationProperty<long?, long>(_dircontactbase?.id, _dircontactbaseID))
                {
                    return _dircontactbase;
                }
                return LazyLoader.Load(this, ref _dircontactbase);
            }
            set
            {
                // Setting the object does not change dircontactbaseID and calls no
                // OnPropertyChanged.
                _dircontactbase = value;
            }
        }
        public direccionpostal()
        {
            // These go through the setters, which only assign, so building an instance never
            // triggers Load.
            this.documentos_direccionpostalcobroID = new HashSet<documento>();
            this.documentos_direccionpostalenvioID = new HashSet<documento>();
            this.gspedidoservicios = new HashSet<gspedidoservicio>();
        }
    }
}
