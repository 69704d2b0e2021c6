/*
 * Attaches a company record to an account resource. CompanyInformationId keys the
 * CompanyInformation navigation. The UserAccountResource navigation has no key of its own and is
 * compared against this row's Id instead. Both getters consult ShoudLoadNavigationProperty before
 * calling PocoLoadingExtensions.Load with the LazyLoader delegate, and scalar setters call
 * OnPropertyChanged after assigning.
 */
using Fennetix.Common.Core;
using System;
using System.ComponentModel.DataAnnotations;
using ERP.Constants;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace ERP.Entities
{
    /// <summary>
    /// Default POCO class UserAccountResourceCompany.
    /// </summary>

    public class UserAccountResourceCompany : BindableBase
    {
        public UserAccountResourceCompany()
        {
        }

        public UserAccountResourceCompany(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    
        #region Primitive Properties
    
        private int _Id;
            
        /// <summary>
        /// Default Id.
        /// </summary>
        public int Id
        {
            get { return _Id; }
            set { _Id = value;  OnPropertyChanged("Id"); }
        }
    
        private int _CompanyInformationId;
            
        /// <summary>
        /// Default CompanyInformationId.
        /// </summary>
        public int CompanyInformationId
        {
            get { return _CompanyInformationId; }
            set { _CompanyInformationId = value;  OnPropertyChanged("CompanyInformationId"); }
        }
    
        #endregion

        #region Navigation Properties

        private CompanyInformation _CompanyInformation;
        
        /// <summary>
        /// Default CompanyInformation
        /// </summary>
        public virtual CompanyInformation CompanyInformation
        {
            get
            {
                // A cached CompanyInformation gives its Id as the first argument, otherwise null
                // through ?.; the second is the int CompanyInformationId.
                return ShoudLoadNavigationProperty(_CompanyInformation?.Id, this.CompanyInformationId) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _CompanyInformation, "CompanyInformation")
                : _CompanyInformation;
            }
            set{
                this._CompanyInformation = value;
            }
        }

        private UserAccountResource _UserAccountResource;
        
        /// <summary>
        /// Default UserAccountResource
        /// </summary>
        public virtual UserAccountResource UserAccountResource
        {
            get
            {
                // Passes this entity's own Id as the key, as the class has no
                // UserAccountResourceId; for a row with Id 7 and a cached resource with Id 7, both
                // arguments are 7.
                return ShoudLoadNavigationProperty(_UserAccountResource?.Id, Id) ? PocoLoadingExtensions.Load(LazyLoader, this, ref _UserAccountResource, "UserAccountResource")
                : _UserAccountResource;
            }
            set{
                this._UserAccountResource = value;
            }
        }

        #endregion
    
    }
}
