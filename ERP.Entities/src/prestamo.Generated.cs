/*
 * Holds one prestamo row as a bindable object. Scalar setters store the value and raise
 * OnPropertyChanged with the property's name. Six reference getters share one pattern:
 * ShoudLoadNavigationProperty receives the cached object's key and a foreign-key field, and
 * LazyLoader.Load runs on the backing field only when it returns true. Three of them resolve to
 * tercero through different string keys (terceroID, codeudorID1 and codeudorID2). Each of those
 * has its own backing field and cache.
 */
namespace ERP.Entities
{
using System;
using ERP.Entities.Extensions;
    public class prestamo : Fennetix.Common.Core.BindableBase
    {
        public prestamo()
        {
        }

        public prestamo(Action<object, string> lazyLoader) : this()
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

        private int _documentID;
        public int documentID
        {
            get { return _documentID; }
            set { _documentID = value; OnPropertyChanged("documentID"); }
        }

        private string _terceroID;
        public string terceroID
        {
            get { return _terceroID; }
            set { _terceroID = value; OnPropertyChanged("terceroID"); }
        }

        private string _codeudorID1;
        public string codeudorID1
        {
            get { return _codeudorID1; }
            set { _codeudorID1 = value; OnPropertyChanged("codeudorID1"); }
        }

        private string _codeudorID2;
        public string codeudorID2
        {
            get { return _codeudorID2; }
            set { _codeudorID2 = value; OnPropertyChanged("codeudorID2"); }
        }

        private string _nrodocumento;
        public string nrodocumento
        {
            get { return _nrodocumento; }
            set { _nrodocumento = value; OnPropertyChanged("nrodocumento"); }
        }

        private int _nrocuotas;
        public int nrocuotas
        {
            get { return _nrocuotas; }
            set { _nrocuotas = value; OnPropertyChanged("nrocuotas"); }
        }

        /// <summary>
        /// Not nullable, so an unset finicio reads as DateTime.MinValue rather than null.
        /// </summary>
        private System.DateTime _finicio;
        public System.DateTime finicio
        {
            get { return _finicio; }
            set { _finicio = value; OnPropertyChanged("finicio"); }
        }

        private int _periodicidadID;
        public int periodicidadID
        {
            get { return _periodicidadID; }
            set { _periodicidadID = value; OnPropertyChanged("periodicidadID"); }
        }

        private decimal _porceinteres;
        public decimal porceinteres
        {
            get { return _porceinteres; }
            set { _porceinteres = value; OnPropertyChanged("porceinteres"); }
        }

        private decimal _porcemora;
        public decimal porcemora
        {
            get { return _porcemora; }
            set { _porcemora = value; OnPropertyChanged("porcemora"); }
        }

        /// <summary>
        /// The only nullable rate field. porceinteres and porcemora default to 0 when unset, while
        /// this one can hold null as well as 0.
        /// </summary>
        private Nullable<decimal> _porceseguro;
        public Nullable<decimal> porceseguro
        {
            get { return _porceseguro; }
            set { _porceseguro = value; OnPropertyChanged("porceseguro"); }
        }

        private bool _afectanomina;
        public bool afectanomina
        {
            get { return _afectanomina; }
            set { _afectanomina = value; OnPropertyChanged("afectanomina"); }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

    
        private documento _documento;
    
        public virtual documento documento
        {
            get
            {
            
                // documentID is a plain int, so the check always receives a number, even before
                // any documento is linked; a fresh prestamo carries 0.
                if (ShoudLoadNavigationProperty(_documento?.id, documentID))
                    return LazyLoader.Load(this, ref _documento);
                return _documento;
            }
            set {  _documento = value; }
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
    
        private periocidadnomina _periocidadnomina;
    
        public virtual periocidadnomina periocidadnomina
        {
            get
            {
            
                // The key field is named periodicidadID, but the related type and property are
                // periocidadnomina, matched on its codigo.
                if (ShoudLoadNavigationProperty(_periocidadnomina?.codigo, periodicidadID))
                    return LazyLoader.Load(this, ref _periocidadnomina);
                return _periocidadnomina;
            }
            set {  _periocidadnomina = value; }
        }
    
        private tercero _tercero_codeudorID1;
    
        public virtual tercero tercero_codeudorID1
        {
            get
            {
            
                // Each tercero getter passes only its own field by ref to the loader. Loading
                // tercero_codeudorID1 therefore does not fill _tercero_codeudorID2 or
                // _tercero_terceroID, even when two keys hold the same value.
                if (ShoudLoadNavigationProperty(_tercero_codeudorID1?.id, codeudorID1))
                    return LazyLoader.Load(this, ref _tercero_codeudorID1);
                return _tercero_codeudorID1;
            }
            set {  _tercero_codeudorID1 = value; }
        }
    
        private tercero _tercero_codeudorID2;
    
        public virtual tercero tercero_codeudorID2
        {
            get
            {
            
                if (ShoudLoadNavigationProperty(_tercero_codeudorID2?.id, codeudorID2))
                    return LazyLoader.Load(this, ref _tercero_codeudorID2);
                return _tercero_codeudorID2;
            }
            set {  _tercero_codeudorID2 = value; }
        }
    
        private tercero _tercero_terceroID;
    
        public virtual tercero tercero_terceroID
        {
            get
            {
            
                // Keyed by terceroID. Assigning tercero_terceroID leaves terceroID unchanged, so
                // the object and the key can disagree until one of them is updated.
                if (ShoudLoadNavigationProperty(_tercero_terceroID?.id, terceroID))
                    return LazyLoader.Load(this, ref _tercero_terceroID);
                return _tercero_terceroID;
            }
            set {  _tercero_terceroID = value; }
        }
    
    }
}
