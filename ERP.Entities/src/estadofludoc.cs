/*
 * Represents a document workflow state for one empresa: a name, a cierradocumento flag, notes, an
 * optional enviaemail flag and the flujodoc records linked to it. Value setters store and then
 * notify by property name. The flujodocs collection is fetched through the lazy-load delegate on
 * every read. The empresa getter loads only when ShoudLoadNavigationProperty, given the cached
 * empresa's id and empresaID, allows it; otherwise it returns the cached field as is.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class estadofludoc : BindableBase
    {
        public estadofludoc(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        private string _nombre;
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        private bool _cierradocumento;
        public bool cierradocumento
        {
            get { return _cierradocumento; }
            set
            {
                _cierradocumento = value;
                OnPropertyChanged("cierradocumento");
            }
        }

        private string _observac;
        public string observac
        {
            get { return _observac; }
            set
            {
                _observac = value;
                OnPropertyChanged("observac");
            }
        }

        private Nullable<bool> _enviaemail;
        /// <summary>
        /// Nullable, so enviaemail can be left unset, which is distinct from false.
        /// </summary>
        public Nullable<bool> enviaemail
        {
            get { return _enviaemail; }
            set
            {
                _enviaemail = value;
                OnPropertyChanged("enviaemail");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private ICollection<flujodoc> _flujodocs;
        public virtual ICollection<flujodoc> flujodocs
        {
            get { return LazyLoader.Load(this, ref _flujodocs, "flujodocs"); }
            set { _flujodocs = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            // If empresaID changes after empresa has been cached, ShoudLoadNavigationProperty
            // receives both the old cached id and the new empresaID.
            get { if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID)) return _empresa; return LazyLoader.Load(this, ref _empresa, "empresa"); }
            set { _empresa = value; }
        }

        public estadofludoc()
        {
            this.flujodocs = new HashSet<flujodoc>();
        }
        public override string ToString()
        {
            // Returns nombre as is, which is null until a name is set.
            return this.nombre;
        }


    }
}
