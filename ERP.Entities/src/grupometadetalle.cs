/*
 * Ties a grupometa to a meta within an empresa using three integer foreign keys, with the
 * creadopor/fcreo/modifipor/fupdate fields and a change notification on every scalar assignment.
 * Each of the three reference getters follows the same two steps. It compares the cached object's
 * key with the matching foreign key through ShoudLoadNavigationProperty, then either returns the
 * cached field or passes it by reference to the loader. The parameterless constructor initializes
 * nothing, so the keys begin at 0 and the references at null.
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
    public class grupometadetalle : BindableBase
    {
        private int _id;
        private int _grupometaID;
        private int _metaID;
        private int _empresaID;
        private string _creadopor;
        private Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private Nullable<System.DateTime> _fupdate;
        private empresa _empresa;
        private grupometa _grupometa;
        private meta _meta;

        /// <summary>
        /// Stores the loader for the three reference getters after the empty constructor has run.
        /// </summary>
        public grupometadetalle(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                this.OnPropertyChanged("id");
            }
        }
        public int grupometaID
        {
            get { return _grupometaID; }
            set
            {
                _grupometaID = value;
                this.OnPropertyChanged("grupometaID");
            }
        }
        public int metaID
        {
            get { return _metaID; }
            set
            {
                _metaID = value;
                // Only the key changes and is announced; _meta stays as it was until the getter's
                // check runs again.
                this.OnPropertyChanged("metaID");
            }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                this.OnPropertyChanged("empresaID");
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
        public virtual empresa empresa
        {
            get 
            {
                if (!this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {

                    return _empresa;
                }
                return LazyLoader.Load(this, ref _empresa); 
            }
            set { _empresa = value; }
        }

        public virtual grupometa grupometa
        {
            get 
            {
                // grupometa exposes its key as Id with a capital letter, unlike empresa and meta,
                // which use id.
                if (!this.ShoudLoadNavigationProperty(_grupometa?.Id, grupometaID))
                {

                    return _grupometa;
                }
                return LazyLoader.Load(this, ref _grupometa); 
            }
            // Setting the reference leaves grupometaID untouched, so the two can disagree until
            // one of them is reassigned.
            set { _grupometa = value; }
        }

        public virtual meta meta
        {
            get 
            {
                if (!this.ShoudLoadNavigationProperty(_meta?.id, metaID))
                {

                    // When the check returns false, the field is returned as is, null included,
                    // without calling the loader.
                    return _meta;
                }
                return LazyLoader.Load(this, ref _meta); 
            }
            set { _meta = value; }
        }

        /// <summary>
        /// Leaves every field at its default: keys 0, and strings, dates and references null.
        /// </summary>
        public grupometadetalle()
        {
        }
    }
}
