/*
 * Holds a tenant record whose scalar setter raises change notifications through BindableBase. Its
 * one navigation property is filled on demand: the getter checks the cached object against
 * UserAccountResourceId before it calls the stored loader delegate.
 */
#pragma warning disable CS1591
namespace ERP.Entities
{
    using System;
    using System.Text.Json.Serialization;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Fennetix.Common.Core;
    using Newtonsoft.Json;
    using System.Xml.Serialization;
    using ERP.Entities.Extensions;
    public class Tenant : BindableBase
    {
        /// <summary>
        /// Runs the parameterless constructor first, then keeps the delegate that the navigation
        /// getter passes to Load. An instance built with the parameterless constructor has no
        /// delegate set.
        /// </summary>
        public Tenant(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }
        private int _Id;
        public int Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
                OnPropertyChanged("Id");
            }
        }
        private int _UserAccountResourceId;
        public int UserAccountResourceId
        {
            get { return _UserAccountResourceId; }
            set
            {
                _UserAccountResourceId = value;
                OnPropertyChanged("UserAccountResourceId");
            }
        }
        private UserAccountResource _UserAccountResource;
        public virtual UserAccountResource UserAccountResource
        {
            get
            {
                if (!ShoudLoadNavigationProperty(_UserAccountResource?.Id, UserAccountResourceId))
                    return _UserAccountResource;
                return LazyLoader.Load(this, ref _UserAccountResource);
            }
            // Only replaces the cached object. UserAccountResourceId keeps its value and no change
            // notification is raised.
            set { _UserAccountResource = value; }
        }
        public Tenant()
        {
        }
    }
}
#pragma warning restore CS1591
