/*
 * Holds one company record with change notifications and on-demand links to its country, its
 * language and a collection of UserAccountResourceCompany rows. Each scalar setter writes its
 * backing field and then calls OnPropertyChanged with the property's name. The navigation getters
 * pass their backing field by ref to LazyLoader.Load, and only the constructor that takes the
 * delegate sets LazyLoader. Both constructors start the collection field as an empty HashSet
 * before any load happens.
 */
using System;
using System.Collections.Generic;

using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class CompanyInformation : BindableBase
    {
        private int _Id;
        private string _IdentificationNumber;
        private string _CompanyName;
        private string _PhoneNumber;
        private int _CountryId;
        private int _LanguageId;
        private ICollection<UserAccountResourceCompany> _Useraccountresourcecompanis;
        private Country _Country;
        private Language _Language;
    
        /// <summary>
        /// Chains to the parameterless constructor first, so the collection field is already an
        /// empty set when the loader delegate is stored.
        /// </summary>
        public CompanyInformation(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        /// <summary>
        /// Null when the parameterless constructor is used. The navigation getters hand it to the
        /// Load extension together with a ref to their backing field.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
                // The string must match the property name exactly, so renaming the property means
                // changing this literal too. Otherwise listeners are told about a property that
                // does not exist.
                OnPropertyChanged("Id");
            }
        }
    
        public string IdentificationNumber
        {
            get
            {
                return _IdentificationNumber;
            }
            set
            {
                _IdentificationNumber = value;
                OnPropertyChanged("IdentificationNumber");
            }
        }
    
        public string CompanyName
        {
            get
            {
                return _CompanyName;
            }
            set
            {
                _CompanyName = value;
                OnPropertyChanged("CompanyName");
            }
        }
    
        public string PhoneNumber
        {
            get
            {
                return _PhoneNumber;
            }
            set
            {
                _PhoneNumber = value;
                OnPropertyChanged("PhoneNumber");
            }
        }
    
        public int CountryId
        {
            get
            {
                return _CountryId;
            }
            set
            {
                _CountryId = value;
                OnPropertyChanged("CountryId");
            }
        }
    
        public int LanguageId
        {
            get
            {
                return _LanguageId;
            }
            set
            {
                _LanguageId = value;
                OnPropertyChanged("LanguageId");
            }
        }

        public virtual ICollection<UserAccountResourceCompany> Useraccountresourcecompanis
        {
            // Unlike the reference navigations below, this getter calls Load on every read with no
            // key check. The setter writes the field directly and raises no change notification.
            get { return LazyLoader.Load(this, ref _Useraccountresourcecompanis); }
            set { _Useraccountresourcecompanis = value; }
        }
    
        public virtual Country Country
        {
            // Passes the cached Country's Id, or null when nothing is cached, together with
            // CountryId. When the check is true the getter goes through Load with the field by
            // ref; otherwise it returns the cached value. Example: with no Country cached, the
            // first argument is null.
            get { return ShoudLoadNavigationProperty(_Country?.Id, CountryId) ? LazyLoader.Load(this, ref _Country) : _Country; }
            set { _Country = value; }
        }
    
        public virtual Language Language
        {
            // Same decision as Country, comparing the cached Language's Id with LanguageId.
            get { return ShoudLoadNavigationProperty(_Language?.Id, LanguageId) ? LazyLoader.Load(this, ref _Language) : _Language; }
            set { _Language = value; }
        }

        /// <summary>
        /// The setter only writes the field and never touches LazyLoader, which is still null at
        /// this point in both construction paths.
        /// </summary>
        public CompanyInformation()
        {
            Useraccountresourcecompanis = new HashSet<UserAccountResourceCompany>();
        }
    }
}
