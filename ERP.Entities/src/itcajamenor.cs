/*
 * Stores one entry of a cajamenor as a bindable object. Each scalar setter writes its field and
 * then calls OnPropertyChanged with the property's name. Six navigation getters each compare a
 * cached entity's id or codigo with its foreign-key property through ShoudLoadNavigationProperty,
 * and when that returns true they load through the injected LazyLoader. The tercero navigation is
 * keyed by proveedorID, and the amounts valor, vrbase and vrivanodesc are stored without any
 * calculation between them.
 */
using System;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class itcajamenor : BindableBase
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
        /// cajamenorID is the key compared with the cached cajamenor's id in the cajamenor getter.
        /// </summary>
        public int cajamenorID
        {
            get { return _cajamenorID; }
            set
            {
                _cajamenorID = value;
                OnPropertyChanged("cajamenorID");
            }
        }
        private int _cajamenorID;
    
        /// <summary>
        /// conceptoID is a string key matched against concepto.codigo, and it stays null until
        /// assigned.
        /// </summary>
        public string conceptoID
        {
            get { return _conceptoID; }
            set
            {
                _conceptoID = value;
                OnPropertyChanged("conceptoID");
            }
        }
        private string _conceptoID;
    
        /// <summary>
        /// fecha is a non-nullable DateTime, so an instance that is never assigned holds DateTime's
        /// default value, not null.
        /// </summary>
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
        /// proveedorID is the key behind the tercero navigation property; no property called
        /// terceroID exists in this class.
        /// </summary>
        public string proveedorID
        {
            get { return _proveedorID; }
            set
            {
                _proveedorID = value;
                OnPropertyChanged("proveedorID");
            }
        }
        private string _proveedorID;
    
        /// <summary>
        /// numexterno is stored as given, with no format check.
        /// </summary>
        public string numexterno
        {
            get { return _numexterno; }
            set
            {
                _numexterno = value;
                OnPropertyChanged("numexterno");
            }
        }
        private string _numexterno;
    
        /// <summary>
        /// valor, vrbase and vrivanodesc are independent. Changing vrbase leaves valor unchanged,
        /// so any sum or split among them is the caller's job.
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
    
        public decimal vrbase
        {
            get { return _vrbase; }
            set
            {
                _vrbase = value;
                OnPropertyChanged("vrbase");
            }
        }
        private decimal _vrbase;
    
        public decimal vrivanodesc
        {
            get { return _vrivanodesc; }
            set
            {
                _vrivanodesc = value;
                OnPropertyChanged("vrivanodesc");
            }
        }
        private decimal _vrivanodesc;
    
        /// <summary>
        /// ccostoID is compared with ccosto.codigo in the ccosto getter.
        /// </summary>
        public string ccostoID
        {
            get { return _ccostoID; }
            set
            {
                _ccostoID = value;
                OnPropertyChanged("ccostoID");
            }
        }
        private string _ccostoID;
    
        /// <summary>
        /// areadatosID and empresaID default to 0 and are passed that way to their getters until
        /// they are set.
        /// </summary>
        public int areadatosID
        {
            get { return _areadatosID; }
            set
            {
                _areadatosID = value;
                OnPropertyChanged("areadatosID");
            }
        }
        private int _areadatosID;
    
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

        #endregion


        #region Navigation Properties
    
        public virtual areadatos areadatos
        {
            get 
            {
                // With areadatosID 3 and nothing cached, ShoudLoadNavigationProperty receives
                // (null, 3). The backing field is passed by ref, so Load can fill it.
                if (this.ShoudLoadNavigationProperty(this._areadatos?.id, this.areadatosID))
                    return LazyLoader.Load(this, ref _areadatos, "areadatos");
                return _areadatos;
            }
            // This setter stores the entity only. It leaves areadatosID as it was and raises no
            // notification; the other navigation setters here behave the same way.
            set { _areadatos = value; }
        }
        private areadatos _areadatos;
    
        public virtual cajamenor cajamenor
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._cajamenor?.id, this.cajamenorID))
                    return LazyLoader.Load(this, ref _cajamenor, "cajamenor");
                return _cajamenor;
            }
            set { _cajamenor = value; }
        }
        private cajamenor _cajamenor;
    
        public virtual ccosto ccosto
        {
            get 
            {
                // The comparison is ccosto.codigo against ccostoID.
                if (this.ShoudLoadNavigationProperty(this._ccosto?.codigo, this.ccostoID))
                    return LazyLoader.Load(this, ref _ccosto, "ccosto");
                return _ccosto;
            }
            set { _ccosto = value; }
        }
        private ccosto _ccosto;
    
        public virtual concepto concepto
        {
            get 
            {
                // The comparison is concepto.codigo against conceptoID.
                if (this.ShoudLoadNavigationProperty(this._concepto?.codigo, this.conceptoID))
                    return LazyLoader.Load(this, ref _concepto, "concepto");
                return _concepto;
            }
            set { _concepto = value; }
        }
        private concepto _concepto;
    
        public virtual empresa empresa
        {
            get 
            {
                if (this.ShoudLoadNavigationProperty(this._empresa?.id, this.empresaID))
                    return LazyLoader.Load(this, ref _empresa, "empresa");
                return _empresa;
            }
            set { _empresa = value; }
        }
        private empresa _empresa;
    
        public virtual tercero tercero
        {
            get 
            {
                // The cached tercero's id is compared with proveedorID; the name "tercero" is what
                // the loader receives.
                if (this.ShoudLoadNavigationProperty(this._tercero?.id, this.proveedorID))
                    return LazyLoader.Load(this, ref _tercero, "tercero");
                return _tercero;
            }
            set { _tercero = value; }
        }
        private tercero _tercero;

        #endregion
        /// <summary>
        /// This is the only place LazyLoader is set; instances built with the parameterless
        /// constructor keep it null.
        /// </summary>
        public itcajamenor(Action<object, string> lazyLoader)
        {
            LazyLoader = lazyLoader;
        }
        /// <summary>
        /// LazyLoader is private by default, so it cannot be swapped after construction.
        /// </summary>
        Action<object, string> LazyLoader { get; set; }
        public itcajamenor()
        {
    
        }
    }
}
