/*
 * Links a coddiancatalogonombrevalor, a conceptonomina and a company over a fechadesde to
 * fechahasta range. Scalar setters store the value and raise OnPropertyChanged. Each of the three
 * reference getters checks the cached object's key against its foreign-key property, then either
 * loads through LazyLoader or returns the cached field. There are no collections, so the
 * parameterless constructor does nothing, and LazyLoader stays null unless the other constructor
 * is used.
 */
using System;

using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class coddianvalor : BindableBase
    {
        private int _id;
        private int _coddiancatalogonombrevalorID;
        private string _conceptonominaID;
        private int _empresaID;
        private DateTime _fechadesde;
        private DateTime _fechahasta;
        private coddiancatalogonombrevalor _coddiancatalogonombrevalor;
        private conceptonomina _conceptonomina;
        private empresa _empresa;
    
        public coddianvalor(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        public int coddiancatalogonombrevalorID
        {
            get
            {
                return _coddiancatalogonombrevalorID;
            }
            set
            {
                _coddiancatalogonombrevalorID = value;
                OnPropertyChanged("coddiancatalogonombrevalorID");
            }
        }
    
        /// <summary>
        /// A string key. The conceptonomina getter matches it against the cached object's codigo,
        /// not an id.
        /// </summary>
        public string conceptonominaID
        {
            get
            {
                return _conceptonominaID;
            }
            set
            {
                _conceptonominaID = value;
                OnPropertyChanged("conceptonominaID");
            }
        }
    
        public int empresaID
        {
            get
            {
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        /// <summary>
        /// Non-nullable, so an unset value holds DateTime's default. The class places no ordering
        /// rule between fechadesde and fechahasta.
        /// </summary>
        public DateTime fechadesde
        {
            get
            {
                return _fechadesde;
            }
            set
            {
                _fechadesde = value;
                OnPropertyChanged("fechadesde");
            }
        }
    
        public DateTime fechahasta
        {
            get
            {
                return _fechahasta;
            }
            set
            {
                _fechahasta = value;
                OnPropertyChanged("fechahasta");
            }
        }
    
        public virtual coddiancatalogonombrevalor coddiancatalogonombrevalor
        {
            // Passes the cached parent's id, or null when nothing is cached, with
            // coddiancatalogonombrevalorID. When the check is true the getter loads through
            // LazyLoader; otherwise it returns the cached field.
            get { return ShoudLoadNavigationProperty(_coddiancatalogonombrevalor?.id, coddiancatalogonombrevalorID) ? LazyLoader.Load(this, ref _coddiancatalogonombrevalor) : _coddiancatalogonombrevalor; }
            set { _coddiancatalogonombrevalor = value; }
        }
    
        public virtual conceptonomina conceptonomina
        {
            // Compares the cached object's codigo with conceptonominaID, both strings.
            get { return ShoudLoadNavigationProperty(_conceptonomina?.codigo, conceptonominaID) ? LazyLoader.Load(this, ref _conceptonomina) : _conceptonomina; }
            set { _conceptonomina = value; }
        }
    
        public virtual empresa empresa
        {
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

        /// <summary>
        /// Leaves every field at its default, including LazyLoader as null.
        /// </summary>
        public coddianvalor()
        {
        }
    }
}
