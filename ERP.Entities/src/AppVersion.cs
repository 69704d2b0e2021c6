/*
 * Holds one version record tied to an application by ApplicationId. Each scalar setter calls
 * OnPropertyChanged, and the collection of user-account resource links is read through Load using
 * the loader delegate passed to the second constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace ERP.Entities
{
    public class AppVersion : BindableBase
    {
        private int _Id;
        private string _Version;
        private int _ApplicationId;
        private ICollection<UserAccountResourceAppVersion> _Useraccountresourceappversiones;


        /// <summary>
        /// Chains to the parameterless constructor first, so the collection field already holds an
        /// empty HashSet when the loader delegate is stored.
        /// </summary>
        public AppVersion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public int Id
        {
            get { return _Id; }
            set { _Id = value; OnPropertyChanged( "Id" ); }
        }
        public string Version
        {
            get { return _Version; }
            set { _Version = value; OnPropertyChanged( "Version" ); }
        }
        public int ApplicationId
        {
            get { return _ApplicationId; }
            set { _ApplicationId = value; OnPropertyChanged( "ApplicationId" ); }
        }
        public virtual ICollection<UserAccountResourceAppVersion> Useraccountresourceappversiones
        {
            // Every read goes through Load with the backing field passed by ref, while the setter
            // writes the field directly and calls no OnPropertyChanged.
            get { return LazyLoader.Load(this, ref _Useraccountresourceappversiones); }
            set { _Useraccountresourceappversiones = value; }
        }

        public AppVersion()
        {
            Useraccountresourceappversiones = new HashSet<UserAccountResourceAppVersion>();
        }
    }

}
