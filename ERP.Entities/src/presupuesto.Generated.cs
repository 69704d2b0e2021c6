/*
 * Holds one presupuesto line as a bindable object whose scalar setters raise OnPropertyChanged.
 * The line is a dated valor for a cuenta and a ccosto, tied to a presupuestom by presupuestomID.
 * Four reference getters (ccosto, cuenta, empresa and presupuestom) each pass the cached object's
 * key and the matching foreign-key field to ShoudLoadNavigationProperty. They call LazyLoader.Load
 * on the backing field only when that returns true. The class owns no collections, so its
 * constructor is empty.
 */
namespace ERP.Entities
{
using System;
using ERP.Entities.Extensions;
    public class presupuesto : Fennetix.Common.Core.BindableBase
    {
        public presupuesto()
        {
        }

        public presupuesto(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        private int _presupuestomID;
        public int presupuestomID
        {
            get { return _presupuestomID; }
            set { _presupuestomID = value; OnPropertyChanged("presupuestomID"); }
        }

        private System.DateTime _fecha;
        public System.DateTime fecha
        {
            get { return _fecha; }
            set { _fecha = value; OnPropertyChanged("fecha"); }
        }

        private string _cuentaID;
        public string cuentaID
        {
            get { return _cuentaID; }
            set { _cuentaID = value; OnPropertyChanged("cuentaID"); }
        }

        private decimal _valor;
        public decimal valor
        {
            get { return _valor; }
            set { _valor = value; OnPropertyChanged("valor"); }
        }

        private string _ccostoID;
        public string ccostoID
        {
            get { return _ccostoID; }
            set { _ccostoID = value; OnPropertyChanged("ccostoID"); }
        }

        /// <summary>
        /// ano and mes are nullable here, unlike presupuestom.ano, so a line can carry a fecha with
        /// no year or month set.
        /// </summary>
        private Nullable<int> _ano;
        public Nullable<int> ano
        {
            get { return _ano; }
            set { _ano = value; OnPropertyChanged("ano"); }
        }

        private Nullable<int> _mes;
        public Nullable<int> mes
        {
            get { return _mes; }
            set { _mes = value; OnPropertyChanged("mes"); }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

    
        private ccosto _ccosto;
    
        public virtual ccosto ccosto
        {
            get
            {
            
                // ccosto and cuenta are keyed by strings matched against their codigo, while
                // empresa uses its int id.
                if (ShoudLoadNavigationProperty(_ccosto?.codigo, ccostoID))
                    return LazyLoader.Load(this, ref _ccosto);
                return _ccosto;
            }
            set {  _ccosto = value; }
        }
    
        private cuenta _cuenta;
    
        public virtual cuenta cuenta
        {
            get
            {
            
                if (ShoudLoadNavigationProperty(_cuenta?.codigo, cuentaID))
                    return LazyLoader.Load(this, ref _cuenta);
                return _cuenta;
            }
            set {  _cuenta = value; }
        }
    
        private empresa _empresa;
    
        public virtual empresa empresa
        {
            get
            {
            
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return LazyLoader.Load(this, ref _empresa);
                return _empresa;
            }
            set {  _empresa = value; }
        }
    
        private presupuestom _presupuestom;
    
        public virtual presupuestom presupuestom
        {
            get
            {
            
                // presupuestomID is compared with presupuestom.codigo, the int key declared on
                // that type. presupuestom.presupuestos holds items of this class.
                if (ShoudLoadNavigationProperty(_presupuestom?.codigo, presupuestomID))
                    return LazyLoader.Load(this, ref _presupuestom);
                return _presupuestom;
            }
            set {  _presupuestom = value; }
        }
    
    }
}
