/*
 * Represents a payment condition as a bindable entity with a payment form, term and discount
 * values, and five related collections. Scalar setters raise a change notification through the
 * base class, while navigation and collection setters only store the value. Single-entity getters
 * load through LazyLoader.Load when ShoudLoadNavigationProperty says so for the cached key and the
 * foreign key. Collection getters pass their field to LazyLoader.Load on every read. The
 * parameterless constructor fills each collection with an empty HashSet, and the loader
 * constructor runs it first.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{
    public class condipago : BindableBase
    {
        private string _codigo;
        private string _nombre;
        private string _fpagoID;
        private int _plazo;
        private int _plazo2;
        private int _plazo3;
        private decimal _dtofin;
        private decimal _dtofin2;
        private decimal _dtofin3;
        private int _diastolerancia;
        private decimal _cupo;
        private int _empresaID;
        private bool _acumuladtofin;
        private string _creadopor;
        private Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private Nullable<System.DateTime> _fupdate;
        private ICollection<favrecurrconfigprogramacion> _favrecurrconfigprogramaciones;
        private ICollection<itfpago_aux> _itfpago_aux;
        private ICollection<itfpago> _itfpagos;
        /// <summary>
        /// Two separate tercero collections, each with its own backing field, so the two
        /// relationships from terceros to this condition are loaded independently.
        /// </summary>
        private ICollection<tercero> _terceros_condipagoID;
        private ICollection<tercero> _terceros_proveecondipagoID;
        private empresa _empresa;
        private fpago _fpago;

        /// <summary>
        /// Because of ": this()", the empty HashSets are assigned before the loader is stored, and
        /// those assignments go straight to the backing fields through the plain setters.
        /// </summary>
        public condipago(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #region Propiedades simples con OnPropertyChanged

        public string codigo
        {
            get { return _codigo; }
            set { _codigo = value; OnPropertyChanged("codigo");}
        }
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged("nombre");}
        }
        public string fpagoID
        {
            get { return _fpagoID; }
            set { _fpagoID = value; OnPropertyChanged("fpagoID");}
        }
        public int plazo
        {
            get { return _plazo; }
            set { _plazo = value; OnPropertyChanged("plazo");}
        }
        public int plazo2
        {
            get { return _plazo2; }
            set { _plazo2 = value; OnPropertyChanged("plazo2");}
        }
        public int plazo3
        {
            get { return _plazo3; }
            set { _plazo3 = value; OnPropertyChanged("plazo3");}
        }
        public decimal dtofin
        {
            get { return _dtofin; }
            set { _dtofin = value; OnPropertyChanged("dtofin");}
        }
        public decimal dtofin2
        {
            get { return _dtofin2; }
            set { _dtofin2 = value; OnPropertyChanged("dtofin2");}
        }
        public decimal dtofin3
        {
            get { return _dtofin3; }
            set { _dtofin3 = value; OnPropertyChanged("dtofin3");}
        }
        public int diastolerancia
        {
            get { return _diastolerancia; }
            set { _diastolerancia = value; OnPropertyChanged("diastolerancia");}
        }
        public decimal cupo
        {
            get { return _cupo; }
            set { _cupo = value; OnPropertyChanged("cupo");}
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID");}
        }
        public bool acumuladtofin
        {
            get { return _acumuladtofin; }
            set { _acumuladtofin = value; OnPropertyChanged("acumuladtofin");}
        }
        public string creadopor
        {
            get { return _creadopor; }
            set { _creadopor = value; OnPropertyChanged("creadopor");}
        }
        public Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set { _fcreo = value; OnPropertyChanged("fcreo");}
        }
        public string modifipor
        {
            get { return _modifipor; }
            set { _modifipor = value; OnPropertyChanged("modifipor");}
        }
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value; OnPropertyChanged("fupdate");}
        }
        /// <summary>
        /// Unlike the single-entity getters, there is no key check here: every read hands the
        /// backing field by ref to LazyLoader.Load and returns its result.
        /// </summary>
        public virtual ICollection<favrecurrconfigprogramacion> favrecurrconfigprogramaciones
        {
            get { return LazyLoader.Load(this, ref _favrecurrconfigprogramaciones); }
            set { _favrecurrconfigprogramaciones = value; }
        }
        public virtual ICollection<itfpago_aux> itfpago_aux
        {
            get { return LazyLoader.Load(this, ref _itfpago_aux); }
            set { _itfpago_aux = value; }
        }
        public virtual ICollection<itfpago> itfpagos
        {
            get { return LazyLoader.Load(this, ref _itfpagos); }
            set { _itfpagos = value; }
        }
        public virtual ICollection<tercero> terceros_condipagoID
        {
            get { return LazyLoader.Load(this, ref _terceros_condipagoID);}
            set { _terceros_condipagoID = value; }
        }
        public virtual ICollection<tercero> terceros_proveecondipagoID
        {
            get { return LazyLoader.Load(this, ref _terceros_proveecondipagoID); }
            set { _terceros_proveecondipagoID = value; }
        }
        /// <summary>
        /// Compared by empresa.id against empresaID; fpago below is compared by codigo against
        /// fpagoID instead.
        /// </summary>
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
        public virtual fpago fpago
        {
            get { return ShoudLoadNavigationProperty(_fpago?.codigo, fpagoID) ? LazyLoader.Load(this, ref _fpago) : _fpago; }
            set { _fpago = value; }
        }
        #endregion
        /// <summary>
        /// Assigning the collections through their properties uses only the setters, so the loader
        /// is not consulted during construction.
        /// </summary>
        public condipago()
        {
            this.favrecurrconfigprogramaciones = new HashSet<favrecurrconfigprogramacion>();
            this.itfpagos = new HashSet<itfpago>();
            this.itfpago_aux = new HashSet<itfpago_aux>();
            this.terceros_condipagoID = new HashSet<tercero>();
            this.terceros_proveecondipagoID = new HashSet<tercero>();
        }

        /// <summary>
        /// A null codigo or nombre concatenates as empty text, so a new instance prints "  -  ".
        /// </summary>
        public override string ToString()
        {
            return codigo + "  -  " + nombre;
        }

    }
}
