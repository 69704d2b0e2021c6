/*
 * Holds one line of a withholding result. It ties an empresa, a documento (through documentID), a
 * contrato and a tercero to a procedimiento, a fecha, a claseretecodigoid, a detalle text, a
 * decimal valor and an orden. Every setter stores its value and then raises a change notification.
 * Each of the four related objects is resolved lazily from its own key through the injected loader
 * delegate, and each getter decides on its own whether to call that loader.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    // reteresultado
    /// <summary>
    /// This data is the result of the analysis of withholding for a sale and it is the support when generating the documental information as well as accounting
    /// </summary>
    public class reteresultado : BindableBase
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

        /// <summary>
        /// The key is named documentID while its navigation property is documento; the documento
        /// getter passes this int to ShoudLoadNavigationProperty.
        /// </summary>
        public int documentID
        {
            get { return _documentID; }
            set
            {
                _documentID = value;
                OnPropertyChanged("documentID");
            }
        }
        private int _documentID;
    
        public int contratoID
        {
            get { return _contratoID; }
            set
            {
                _contratoID = value;
                OnPropertyChanged("contratoID");
            }
        }
        private int _contratoID;
    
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
    
        public int procedimiento
        {
            get { return _procedimiento; }
            set
            {
                _procedimiento = value;
                OnPropertyChanged("procedimiento");
            }
        }
        private int _procedimiento;
    
        public System.DateTime fecha
        {
            get { return _fecha; }
            set
            {
                _fecha = value;
                OnPropertyChanged("fecha");
            }
        }
        private System.DateTime _fecha;

        /// <summary>
        /// An int with no navigation property here, so only the number is held; it reads 0 until
        /// assigned.
        /// </summary>
        public int claseretecodigoid
        {
            get { return _claseretecodigoid; }
            set
            {
                _claseretecodigoid = value;
                OnPropertyChanged("claseretecodigoid");
            }
        }
        private int _claseretecodigoid;
    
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
    
        /// <summary>
        /// A non-nullable decimal, 0 until assigned; neither sign nor scale is checked.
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
    
        /// <summary>
        /// A plain int that defaults to 0; nothing here keeps it unique across rows, so rows with
        /// equal orden keep whatever order the query or collection gives them.
        /// </summary>
        public int orden
        {
            get { return _orden; }
            set
            {
                _orden = value;
                OnPropertyChanged("orden");
            }
        }
        private int _orden;
        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Four navigation getters follow, each keyed by its own column: contratoID, documentID,
        /// empresaID and the string terceroID. Setting any of them replaces only the cached object,
        /// leaves its key unchanged and raises no notification.
        /// </summary>
        public virtual contrato contrato
        {
            get
            {
                return ShoudLoadNavigationProperty(_contrato, contratoID) ? LazyLoader.Load(this, ref _contrato) : _contrato;
            }
            set
            {
                _contrato = value;
            }
        }
        private contrato _contrato;

        public virtual documento documento
        {
            get
            {
                return ShoudLoadNavigationProperty(_documento, documentID) ? LazyLoader.Load(this, ref _documento) : _documento;
            }
            set
            {
                _documento = value;
            }
        }
        private documento _documento;
    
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

        public reteresultado()
        {
        }

        /// <summary>
        /// Needed for any of the four related objects to load on demand; the parameterless
        /// constructor leaves LazyLoader null.
        /// </summary>
        public reteresultado(System.Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
        private System.Action<object, string> LazyLoader { get; set; }
        #endregion

    }
}
