/*
 * Keeps a country's scalar values in properties whose setters store the value and then call
 * OnPropertyChanged with the property name. A related Language and a collection of
 * CompanyInformation objects are read through getters that hand their backing field to Load on the
 * private LazyLoader delegate. Both constructors run the parameterless one first, which puts an
 * empty HashSet in the collection. Only the second constructor also stores a delegate, so an
 * object built with the first keeps LazyLoader null.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{

    public class Country : BindableBase
    {
        #region Primitive Properties
    
        public int Id
        {
            get => _Id;
            set
            {
                _Id = value;
                // The name is passed as a string literal, so renaming the property without editing
                // the literal would notify a name no listener knows. The setter never compares the
                // old and new values, so assigning the same Id again still notifies.
                OnPropertyChanged("Id");
            }
        }
        private int _Id;
    
        public string Name
        {
            get => _Name;
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
        private string _Name;
    
        public int CountryCode
        {
            get => _CountryCode;
            set
            {
                _CountryCode = value;
                OnPropertyChanged("CountryCode");
            }
        }
        private int _CountryCode;
    
        public string ISO3166
        {
            get => _ISO3166;
            set
            {
                _ISO3166 = value;
                OnPropertyChanged("ISO3166");
            }
        }
        private string _ISO3166;
    
        public int LanguageId
        {
            get => _LanguageId;
            set
            {
                _LanguageId = value;
                OnPropertyChanged("LanguageId");
            }
        }
        private int _LanguageId;
    
        public byte[] RowVersion
        {
            get => _RowVersion;
            set
            {
                _RowVersion = value;
                OnPropertyChanged("RowVersion");
            }
        }
        private byte[] _RowVersion;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// The getter passes this object and the backing field by reference to Load. The setter
        /// writes the field directly and raises no notification, so assigning a new collection is
        /// not announced.
        /// </summary>
        public virtual ICollection<CompanyInformation> Companyinformationes
        {
            get => LazyLoader.Load(this, ref _Companyinformationes);
            set => _Companyinformationes = value;
        }
        private ICollection<CompanyInformation> _Companyinformationes;
    
        public virtual Language Language
        {
            get => LazyLoader.Load(this, ref _Language);
            set => _Language = value;
        }
        private Language _Language;

        #endregion

        public Country()
        {
            // This goes through the property setter, which stores the field directly, so Load is
            // not called during construction.
            Companyinformationes = new HashSet<CompanyInformation>();
        }

        public Country(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    }
}
