/*
 * Records one monthly deduction entry for a tercero within an empresa. It holds a start date
 * fechaini with an optional fechafin, a separate pair of certificate dates, clase, subclase and
 * procedimiento codes, a decimal valor, a porcentaje, a detalle text and an inactivo flag. Every
 * setter stores its value and then raises a change notification. tercero and empresa are each
 * resolved lazily from terceroID and empresaID through the delegate passed to the second
 * constructor.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    // retededucmensual
    /// <summary>
    /// It stores monthly amounts that the customer must deduct for withholdings.
    /// These amounts are the ones appearing on a tax certificate for wage earners
    /// </summary>
    public class retededucmensual : BindableBase
    {
        #region Primitive Properties
    
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private int _id;
    
        /// <summary>
        /// A bool that defaults to false, so a new entry is not marked inactivo until the flag is
        /// set; nothing in the class ties the flag to the dates.
        /// </summary>
        public bool inactivo
        {
            get { return _inactivo; }
            set
            {
                _inactivo = value;
                OnPropertyChanged("inactivo");
            }
        }
        private bool _inactivo;
    
        public string terceroID
        {
            get { return _terceroID; }
            set
            {
                _terceroID = value;
                OnPropertyChanged("terceroID");
            }
        }
        private string _terceroID;
    
        public System.DateTime fechaini
        {
            get { return _fechaini; }
            set
            {
                _fechaini = value;
                OnPropertyChanged("fechaini");
            }
        }
        private System.DateTime _fechaini;
    
        /// <summary>
        /// Nullable, unlike fechaini and both certificate dates, which always hold a value
        /// (DateTime.MinValue if never assigned).
        /// </summary>
        public Nullable<System.DateTime> fechafin
        {
            get { return _fechafin; }
            set
            {
                _fechafin = value;
                OnPropertyChanged("fechafin");
            }
        }
        private Nullable<System.DateTime> _fechafin;
    
        /// <summary>
        /// A second pair of dates kept apart from fechaini and fechafin; nothing in the class
        /// checks that either pair is in order, so a start later than its end is stored as is.
        /// </summary>
        public System.DateTime fechainicertifica
        {
            get { return _fechainicertifica; }
            set
            {
                _fechainicertifica = value;
                OnPropertyChanged("fechainicertifica");
            }
        }
        private System.DateTime _fechainicertifica;
    
        public System.DateTime fechafincertifica
        {
            get { return _fechafincertifica; }
            set
            {
                _fechafincertifica = value;
                OnPropertyChanged("fechafincertifica");
            }
        }
        private System.DateTime _fechafincertifica;
    
        public int clase
        {
            get { return _clase; }
            set
            {
                _clase = value;
                OnPropertyChanged("clase");
            }
        }
        private int _clase;
    
        public Nullable<int> subclase
        {
            get { return _subclase; }
            set
            {
                _subclase = value;
                OnPropertyChanged("subclase");
            }
        }
        private Nullable<int> _subclase;
    
        /// <summary>
        /// Nullable&lt;int&gt; here, while retepoliticaaplica and reteresultado declare
        /// procedimiento as a plain int; copying from this class into those needs a null check or
        /// GetValueOrDefault().
        /// </summary>
        public Nullable<int> procedimiento
        {
            get { return _procedimiento; }
            set
            {
                _procedimiento = value;
                OnPropertyChanged("procedimiento");
            }
        }
        private Nullable<int> _procedimiento;
    
        /// <summary>
        /// valor and porcentaje are both non-nullable decimals, so every entry carries both, each 0
        /// until assigned; no range is enforced on either.
        /// </summary>
        public decimal valor
        {
            get { return _valor; }
            set
            {
                _valor = value;
                OnPropertyChanged("valor");
            }
        }
        private decimal _valor;
    
        public string detalle
        {
            get { return _detalle; }
            set
            {
                _detalle = value;
                OnPropertyChanged("detalle");
            }
        }
        private string _detalle;

        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private int _empresaID;

        public decimal porcentaje
        {
            get { return _porcentaje; }
            set
            {
                _porcentaje = value;
                OnPropertyChanged("porcentaje");
            }
        }
        private decimal _porcentaje;
        #endregion

        #region Navigation Properties
    
        public virtual empresa empresa
        {
            get
            {
                return ShoudLoadNavigationProperty(_empresa, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            }
            set
            {
                _empresa = value;
            }
        }
        private empresa _empresa;
    
        /// <summary>
        /// Resolved the same way as empresa but keyed by the string terceroID; setting tercero
        /// leaves terceroID unchanged and raises no notification.
        /// </summary>
        public virtual tercero tercero
        {
            get
            {
                return ShoudLoadNavigationProperty(_tercero, terceroID) ? LazyLoader.Load(this, ref _tercero) : _tercero;
            }
            set
            {
                _tercero = value;
            }
        }
        private tercero _tercero;

        #endregion

        #region Constructor

        public retededucmensual()
        {
        }

        /// <summary>
        /// Use this constructor when tercero or empresa should load on demand; the parameterless
        /// one leaves LazyLoader null.
        /// </summary>
        public retededucmensual(System.Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
        private System.Action<object, string> LazyLoader { get; set; }
        #endregion

    }
}
