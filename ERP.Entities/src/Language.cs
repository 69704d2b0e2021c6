/*
 * Language entity whose scalar setters store the new value and then call OnPropertyChanged with
 * the property's name, and whose two collection properties are read through the Load extension
 * using the delegate given to the constructor. The delegate-taking constructor first runs the
 * parameterless one, so both collections already hold empty HashSet instances when the loader is
 * attached. Collection setters only replace the backing field and raise no change notification.
 */
namespace ERP.Entities
{
    using System;
    using System.Collections.Generic;
    using ERP.Entities.Extensions;
    using Fennetix.Common.Core;

    public class Language : BindableBase
    {
        private int _Id;
        private string _Name;
        private string _CodeISO6391;
        private byte[] _RowVersion;
        private ICollection<CompanyInformation> _Companyinformationes;
        private ICollection<Country> _Countris;
    
        /// <summary>
        /// Chains to the parameterless constructor before storing the delegate, so the collections
        /// exist before any loading can happen.
        /// </summary>
        public Language(Action<object, string> lazyLoader) : this()
        {
            this.LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Remains unset when an instance is built with the parameterless constructor.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

    
        /// <summary>
        /// Each scalar setter passes the literal property name to OnPropertyChanged, so a rename
        /// has to change the literal as well.
        /// </summary>
        public int Id
        {
            get { return _Id; }
            set 
            {
                _Id = value;
                OnPropertyChanged("Id");
            }
        }
    
        public string Name
        {
            get { return _Name; }
            set 
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
    
        public string CodeISO6391
        {
            get { return _CodeISO6391; }
            set 
            {
                _CodeISO6391 = value;
                OnPropertyChanged("CodeISO6391");
            }
        }
    
        public byte[] RowVersion
        {
            get { return _RowVersion; }
            set 
            {
                _RowVersion = value;
                OnPropertyChanged("RowVersion");
            }
        }

        /// <summary>
        /// Every read calls Load with the backing field by reference, so Load can assign the field
        /// before it is returned; no key check comes first.
        /// </summary>
        public virtual ICollection<CompanyInformation> Companyinformationes
        {
            get { return LazyLoader.Load(this, ref _Companyinformationes); }
            set
            {
                _Companyinformationes = value;
            }
        }
    
        public virtual ICollection<Country> Countris
        {
            get { return LazyLoader.Load(this, ref _Countris); }
            set
            {
                _Countris = value;
            }
        }

        /// <summary>
        /// These assignments go through the setters, which only set the backing fields and raise no
        /// notification.
        /// </summary>
        public Language()
        {
            this.Companyinformationes = new HashSet<CompanyInformation>();
            this.Countris = new HashSet<Country>();
        }
    }
}
