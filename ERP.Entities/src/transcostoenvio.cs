/*
 * Holds a bindable record with two foreign keys, ciudadID and empresaID, and a navigation property
 * for each that loads the related entity on demand. A navigation getter first asks
 * ShoudLoadNavigationProperty, given the key of the cached entity (null when none is cached) and
 * the foreign key, whether to load. If it says no, the cached field comes back as is; otherwise
 * LazyLoader.Load fills the field by reference. Scalar setters raise OnPropertyChanged, while
 * navigation setters only store the field.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
namespace ERP.Entities
{
    public class transcostoenvio : BindableBase
    {
        private int _id;
        private string _ciudadID;
        private decimal _valor;
        private int _uomID;
        private int _empresaID;
        private ciudad _ciudad;
        private empresa _empresa;
    
        public transcostoenvio()
        {
        }
    
        public transcostoenvio(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }
    
        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }
        public string ciudadID
        {
            get { return _ciudadID; }
            set { _ciudadID = value; OnPropertyChanged("ciudadID"); }
        }
        public decimal valor
        {
            get { return _valor; }
            set { _valor = value; OnPropertyChanged("valor"); }
        }
        public int uomID
        {
            get { return _uomID; }
            set { _uomID = value; OnPropertyChanged("uomID"); }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        public virtual ciudad ciudad
        {
            get
            {
                // ciudad is matched by its codigo against the string ciudadID, not by an int id.
                if (!ShoudLoadNavigationProperty(_ciudad?.codigo, ciudadID))
                    return _ciudad;
                return LazyLoader.Load(this, ref _ciudad, "ciudad");
            }
            set
            {
                // Does not change ciudadID or raise a notification, so the key must be set
                // separately to keep the two consistent.
                _ciudad = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                    return _empresa;
                return LazyLoader.Load(this, ref _empresa, "empresa");
            }
            set
            {
                _empresa = value;
            }
        }
    }
}
