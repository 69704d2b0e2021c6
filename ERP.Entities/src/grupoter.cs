/*
 * Models a record identified by a string codigo and tied to an empresa, with a name, a
 * description, row-version bytes, the creadopor/fcreo/modifipor/fupdate fields and nine related
 * collections. Scalar setters raise change notifications. Every collection getter passes its
 * backing field by reference to Load with the injected loader, and the empresa getter loads only
 * when ShoudLoadNavigationProperty calls for it. The parameterless constructor gives each of the
 * nine collections an empty HashSet, and ToString joins codigo and nombre for display.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class grupoter : BindableBase
    {
        private string _codigo;
        private string _nombre;
        /// <summary>
        /// The setter keeps the array reference as given. Changing its bytes in place raises no
        /// notification; only assigning a new array does.
        /// </summary>
        private byte[] _versionfila;
        private string _creadopor;
        private Nullable<System.DateTime> _fcreo;
        private string _modifipor;
        private Nullable<System.DateTime> _fupdate;
        private string _descripcion;
        private int _empresaID;
        private ICollection<condicionpromo> _condicionpromos;
        /// <summary>
        /// Three element types appear twice under different suffixes: documento_aux, documento and
        /// regla. Each of the six collections has its own backing field.
        /// </summary>
        private ICollection<documento_aux> _documento_aux_grupocobraID;
        private ICollection<documento_aux> _documento_aux_grupovendID;
        private ICollection<documento> _documentos_grupocobraID;
        private ICollection<documento> _documentos_grupovendID;
        private ICollection<regla> _reglas_grupoterID;
        private ICollection<regla> _reglas_grupovendID;
        private ICollection<reglapuntos> _reglapuntos;
        private ICollection<tergrupo> _tergrupos;
        private empresa _empresa;

        /// <summary>
        /// Chained to the parameterless constructor, so all nine sets exist before the loader is
        /// assigned.
        /// </summary>
        public grupoter(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                // Changing codigo also changes the ToString label, but only "codigo" is announced.
                this.OnPropertyChanged("codigo");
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
        public byte[] versionfila
        {
            get { return _versionfila; }
            set
            {
                _versionfila = value;
                this.OnPropertyChanged("versionfila");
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
        public string descripcion
        {
            get { return _descripcion; }
            set
            {
                _descripcion = value;
                this.OnPropertyChanged("descripcion");
            }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                // Setting empresaID leaves _empresa in place; the empresa getter compares the
                // cached id with this value on its next read.
                this.OnPropertyChanged("empresaID");
            }
        }
        public virtual ICollection<condicionpromo> condicionpromos
        {
            get { return LazyLoader.Load(this, ref _condicionpromos); }
            set { _condicionpromos = value; }
        }

        public virtual ICollection<documento_aux> documento_aux_grupocobraID
        {
            // Reads and writes only _documento_aux_grupocobraID; the grupovendID twin is a
            // separate field.
            get { return LazyLoader.Load(this, ref _documento_aux_grupocobraID); }
            set { _documento_aux_grupocobraID = value; }
        }

        public virtual ICollection<documento_aux> documento_aux_grupovendID
        {
            get { return LazyLoader.Load(this, ref _documento_aux_grupovendID); }
            set { _documento_aux_grupovendID = value; }
        }

        public virtual ICollection<documento> documentos_grupocobraID
        {
            get { return LazyLoader.Load(this, ref _documentos_grupocobraID); }
            set { _documentos_grupocobraID = value; }
        }

        public virtual ICollection<documento> documentos_grupovendID
        {
            get { return LazyLoader.Load(this, ref _documentos_grupovendID); }
            set { _documentos_grupovendID = value; }
        }

        public virtual ICollection<regla> reglas_grupoterID
        {
            get { return LazyLoader.Load(this, ref _reglas_grupoterID); }
            set { _reglas_grupoterID = value; }
        }

        public virtual ICollection<regla> reglas_grupovendID
        {
            get { return LazyLoader.Load(this, ref _reglas_grupovendID); }
            set { _reglas_grupovendID = value; }
        }

        public virtual ICollection<reglapuntos> reglapuntos
        {
            get { return LazyLoader.Load(this, ref _reglapuntos); }
            set { _reglapuntos = value; }
        }

        public virtual ICollection<tergrupo> tergrupos
        {
            get { return LazyLoader.Load(this, ref _tergrupos); }
            set { _tergrupos = value; }
        }

        public virtual empresa empresa
        {
            get 
            {
                // A null first argument means no empresa is cached yet; once one is cached, its id
                // is compared with empresaID.
                if (!this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {

                    // Returned without calling the loader; this is null if nothing was ever
                    // assigned or loaded.
                    return _empresa;
                }
                return LazyLoader.Load(this, ref _empresa); 
            }
            set { _empresa = value; }
        }

        public grupoter()
        {
            this.condicionpromos = new HashSet<condicionpromo>();
            // Each twin gets its own new HashSet, so adding to one never adds to the other.
            this.documentos_grupocobraID = new HashSet<documento>();
            this.documentos_grupovendID = new HashSet<documento>();
            this.documento_aux_grupocobraID = new HashSet<documento_aux>();
            this.documento_aux_grupovendID = new HashSet<documento_aux>();
            this.reglas_grupoterID = new HashSet<regla>();
            this.reglas_grupovendID = new HashSet<regla>();
            this.reglapuntos = new HashSet<reglapuntos>();
            this.tergrupos = new HashSet<tergrupo>();
        }

        public override string ToString()
        {
            // For codigo "MAY" and nombre "Mayoristas" this gives "MAY - Mayoristas". Null parts
            // concatenate as empty, so a blank record shows " - ".
            return codigo + " - " + nombre;
        }
    }
}
