/*
 * Defines a named group tied to an empresa, with the creadopor/fcreo/modifipor/fupdate fields, a
 * collection of grupometadetalle rows and a collection of regla rows. Scalar properties raise a
 * change notification on each assignment, and the two collections are read through the injected
 * loader. empresa is loaded only when ShoudLoadNavigationProperty reports that the cached object
 * does not settle the read for empresaID. Both constructors start the collections as empty
 * HashSets.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections;
using ERP.Constants;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class grupometa : BindableBase
    {
        private int _Id;
        private string _nombre;
        private int _empresaID;
        private string _creadopor;
        private Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private Nullable<System.DateTime> _fupdate;
        private ICollection<grupometadetalle> _grupometadetalles;
        private ICollection<regla> _reglas;
        private empresa _empresa;

        /// <summary>
        /// The loader is stored only after : this() has created the collections. An instance made
        /// with the parameterless constructor keeps LazyLoader null.
        /// </summary>
        public grupometa(Action<object, string> lazyLoader)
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
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                this.OnPropertyChanged("nombre");
            }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                // Setting empresaID alone leaves _empresa as it was; the next read of empresa runs
                // the comparison against the new value.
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
        public virtual ICollection<grupometadetalle> grupometadetalles
        {
            // Load is called on every read, not only the first, so whatever it does is repeated on
            // each access.
            get { return LazyLoader.Load(this, ref _grupometadetalles); }
            set { _grupometadetalles = value; }
        }

        public virtual ICollection<regla> reglas
        {
            get { return LazyLoader.Load(this, ref _reglas); }
            set { _reglas = value; }
        }

        public virtual empresa empresa
        {
            get 
            {
                if (!this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {

                    return _empresa;
                }
                // Reached only when the check returns true; the result is whatever Load returns
                // after receiving the field by reference.
                return LazyLoader.Load(this, ref _empresa); 
            }
            set { _empresa = value; }
        }

        public grupometa()
        {
            this.grupometadetalles = new HashSet<grupometadetalle>();
            // Both sets start empty rather than null.
            this.reglas = new HashSet<regla>();
        }
    }
}
