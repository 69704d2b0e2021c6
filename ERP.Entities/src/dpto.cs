/*
 * Holds one dpto row as a bindable object keyed for navigation by its string codigo, with a
 * separate long id. Scalar setters store the value and raise OnPropertyChanged with the property
 * name. The four collections start empty and call LazyLoader.Load on every read. dptopadre,
 * empresa and pais call Load only when ShoudLoadNavigationProperty returns true for the cached key
 * and the stored ID. ToString gives a "codigo - nombre" label.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    public class dpto : BindableBase
    {
        public dpto()
        {
            // Fills the four collections through their setters, so they are non-null on a new
            // instance even before any loading delegate exists.
            bodegas = new HashSet<bodega>();
            ciudades = new HashSet<ciudad>();
            condicionpromos = new HashSet<condicionpromo>();
            dptos = new HashSet<dpto>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the collections exist first, then keeps the
        /// delegate that every navigation getter passes to Load.
        /// </summary>
        public dpto(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// codigo is the value the dptopadre getter compares with dptopadreID, so a parent dpto is
        /// matched by codigo rather than by id.
        /// </summary>
        private string _codigo;
        public string codigo {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }

        private string _nombre;
        public string nombre {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        private string _paisID;
        public string paisID {
            get { return _paisID; }
            set
            {
                _paisID = value;
                OnPropertyChanged("paisID");
            }
        }

        /// <summary>
        /// As with documento_aux, the setter keeps the caller's array reference rather than copying
        /// it.
        /// </summary>
        private byte[] _versionfila;
        public byte[] versionfila {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                OnPropertyChanged("versionfila");
            }
        }

        private string _creadopor;
        public string creadopor {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }

        private DateTime? _fcreo;
        public DateTime? fcreo {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }

        private string _modifipor;
        public string modifipor {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }

        private DateTime? _fupdate;
        public DateTime? fupdate {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }

        private int _empresaID;
        public int empresaID {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        /// <summary>
        /// id is a long kept alongside codigo. No navigation in this class compares against it.
        /// </summary>
        private long _id;
        public long id {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        /// <summary>
        /// Names the parent dpto by its codigo. A null value passes null to the base check in the
        /// dptopadre getter.
        /// </summary>
        private string _dptopadreID;
        public string dptopadreID {
            get { return _dptopadreID; }
            set
            {
                _dptopadreID = value;
                OnPropertyChanged("dptopadreID");
            }
        }

        private ICollection<bodega> _bodegas;
        private ICollection<ciudad> _ciudades;
        private ICollection<condicionpromo> _condicionpromos;
        private ICollection<dpto> _dptos;
        private dpto _dptopadre;
        private empresa _empresa;
        private pais _pais;

        /// <summary>
        /// The collection getters call Load unconditionally, so any fetch decision rests inside
        /// Load.
        /// </summary>
        public virtual ICollection<bodega>				bodegas					{ get { return LazyLoader.Load(this, ref _bodegas, "bodegas"); } set { _bodegas = value; } }
        public virtual ICollection<ciudad>				ciudades				{ get { return LazyLoader.Load(this, ref _ciudades, "ciudades"); } set { _ciudades = value; } }
        public virtual ICollection<condicionpromo>		condicionpromos			{ get { return LazyLoader.Load(this, ref _condicionpromos, "condicionpromos"); } set { _condicionpromos = value; } }
        /// <summary>
        /// dptos holds instances of this same type and is handled like the other collections.
        /// </summary>
        public virtual ICollection<dpto>				dptos					{ get { return LazyLoader.Load(this, ref _dptos, "dptos"); } set { _dptos = value; } }
        /// <summary>
        /// Compares the cached parent's codigo with dptopadreID. Setting the parent leaves
        /// dptopadreID as it was.
        /// </summary>
        public virtual dpto								dptopadre				{ get { return base.ShoudLoadNavigationProperty(_dptopadre?.codigo, dptopadreID) ? LazyLoader.Load(this, ref _dptopadre, "dptopadre") : _dptopadre; } set { _dptopadre = value; } }
        public virtual empresa							empresa					{ get { return base.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, "empresa") : _empresa; } set { _empresa = value; } }
        /// <summary>
        /// pais is keyed by paisID against the cached pais's codigo.
        /// </summary>
        public virtual pais								pais					{ get { return base.ShoudLoadNavigationProperty(_pais?.codigo, paisID) ? LazyLoader.Load(this, ref _pais, "pais") : _pais; } set { _pais = value; } }

        /// <summary>
        /// Joins codigo and nombre with " - ". For codigo "A1" and nombre "Norte" it returns "A1 -
        /// Norte". A null part concatenates as empty, so a null nombre gives "A1 - ".
        /// </summary>
        public override string ToString()
        {
            return codigo + " - " + nombre;
        }
    }
}
