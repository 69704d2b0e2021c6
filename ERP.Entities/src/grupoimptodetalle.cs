/*
 * Links one grupoimpto to one imptoimpuesto through two integer keys, keeps the
 * creadopor/fcreo/modifipor/fupdate fields, and notifies listeners whenever a scalar property is
 * set. Each reference getter first asks ShoudLoadNavigationProperty whether the cached object,
 * identified by its own key, needs loading for the stored foreign key. Only then does it go
 * through the loader. The parameterless constructor sets nothing, so both keys start at 0 and both
 * references start at null.
 */
using System;
using System.Runtime.Serialization.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Constants;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class grupoimptodetalle : BindableBase
    {
        private int _Id;
        private int _grupoimptoID;
        private int _imptoimpuestoID;
        private string _creadopor;
        private Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private Nullable<System.DateTime> _fupdate;
        private grupoimpto _grupoimpto;
        private imptoimpuesto _imptoimpuesto;

        /// <summary>
        /// Runs the empty constructor first, then keeps the delegate that both reference getters
        /// use.
        /// </summary>
        public grupoimptodetalle(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public int Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
                this.OnPropertyChanged("Id");
            }
        }
        public int grupoimptoID
        {
            get { return _grupoimptoID; }
            set
            {
                // Changing the key neither clears nor replaces _grupoimpto; any mismatch between
                // the two is left to the getter's check.
                _grupoimptoID = value;
                this.OnPropertyChanged("grupoimptoID");
            }
        }
        public int imptoimpuestoID
        {
            get { return _imptoimpuestoID; }
            set
            {
                _imptoimpuestoID = value;
                this.OnPropertyChanged("imptoimpuestoID");
            }
        }
        public string creadopor
        {
            get { return _creadopor; }
            set
            {
                _creadopor = value;
                this.OnPropertyChanged("creadopor");
            }
        }
        public Nullable<System.DateTime> fcreo
        {
            get { return _fcreo; }
            set
            {
                _fcreo = value;
                this.OnPropertyChanged("fcreo");
            }
        }
        public string modifipor
        {
            get { return _modifipor; }
            set
            {
                _modifipor = value;
                this.OnPropertyChanged("modifipor");
            }
        }
        public Nullable<System.DateTime> fupdate
        {
            get { return _fupdate; }
            set
            {
                _fupdate = value;
                this.OnPropertyChanged("fupdate");
            }
        }
        public virtual grupoimpto grupoimpto
        {
            get 
            {
                // ?. makes the first argument null when nothing is cached, so the check can tell
                // an unloaded reference from a loaded one whose Id is 0.
                if (!this.ShoudLoadNavigationProperty(_grupoimpto?.Id, grupoimptoID))
                {

                    // Returns the cached object without calling the loader; this can be null.
                    return _grupoimpto;
                }
                return LazyLoader.Load(this, ref _grupoimpto); 
            }
            // Assigning the reference neither updates grupoimptoID nor raises a notification, so
            // code that sets only the object must also set the key if the two are to agree.
            set { _grupoimpto = value; }
        }

        public virtual imptoimpuesto imptoimpuesto
        {
            get 
            {
                if (!this.ShoudLoadNavigationProperty(_imptoimpuesto?.id, imptoimpuestoID))
                {

                    return _imptoimpuesto;
                }
                return LazyLoader.Load(this, ref _imptoimpuesto); 
            }
            set { _imptoimpuesto = value; }
        }

        public grupoimptodetalle()
        {
        }
    }
}
