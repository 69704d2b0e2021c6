/*
 * Models a code entry that belongs to a company and optionally to a format, with five child
 * collections and two reference navigations resolved on demand. Construction fills each collection
 * field with an empty HashSet before any loader is stored, and each collection getter then passes
 * through LazyLoader.Load. The reference getters first run ShoudLoadNavigationProperty on the
 * cached object's id against the stored foreign key. ToString builds a display label and reads
 * formatodian, so formatting an instance can load the related format.
 */
using System;
using System.Collections.Generic;

using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class coddian : BindableBase  
    {
        private int _id;
        private int _empresaID;
        private int? _formatoID;
        private string _codigo;
        private string _grupo;
        private string _nombre;
        private ICollection<coddiancatalogonombrevalor> _coddiancatalogonombrevalores;
        private ICollection<conceptonomina> _conceptonominas_coddianID;
        /// <summary>
        /// A second collection of the same conceptonomina type with its own field, kept apart from
        /// the one above so the two sets never share contents.
        /// </summary>
        private ICollection<conceptonomina> _conceptonominas_coddianID2;
        private ICollection<formdiandet> _formdiandets;
        private ICollection<saldos> _saldos;
        private empresa _empresa;
        private formatodian _formatodian;
    
        public coddian(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        /// <summary>
        /// Null when the parameterless constructor is used. Every navigation getter below passes it
        /// to Load.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        public int empresaID
        {
            get
            {
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
    
        /// <summary>
        /// Nullable, so an entry may have no format. When it is null, the formatodian check
        /// receives a null foreign key.
        /// </summary>
        public int? formatoID
        {
            get
            {
                return _formatoID;
            }
            set
            {
                _formatoID = value;
                OnPropertyChanged("formatoID");
            }
        }
    
        public string codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
    
        public string grupo
        {
            get
            {
                return _grupo;
            }
            set
            {
                _grupo = value;
                OnPropertyChanged("grupo");
            }
        }
    
        public string nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        public virtual ICollection<coddiancatalogonombrevalor> coddiancatalogonombrevalores
        {
            get { return LazyLoader.Load(this, ref _coddiancatalogonombrevalores); }
            set { _coddiancatalogonombrevalores = value; }
        }
    
        /// <summary>
        /// The two conceptonomina collections are independent. Each getter loads into its own
        /// field, and each setter replaces only its own set.
        /// </summary>
        public virtual ICollection<conceptonomina> conceptonominas_coddianID
        {
            get { return LazyLoader.Load(this, ref _conceptonominas_coddianID); }
            set { _conceptonominas_coddianID = value; }
        }
    
        public virtual ICollection<conceptonomina> conceptonominas_coddianID2
        {
            get { return LazyLoader.Load(this, ref _conceptonominas_coddianID2); }
            set { _conceptonominas_coddianID2 = value; }
        }
    
        public virtual ICollection<formdiandet> formdiandets
        {
            get { return LazyLoader.Load(this, ref _formdiandets); }
            set { _formdiandets = value; }
        }
    
        public virtual ICollection<saldos> saldos
        {
            get { return LazyLoader.Load(this, ref _saldos); }
            set { _saldos = value; }
        }
    
        public virtual empresa empresa
        {
            // Passes the cached company's id, or null when nothing is cached, together with
            // empresaID. When the check is true the getter loads through LazyLoader; otherwise it
            // returns the cached field.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    
        public virtual formatodian formatodian
        {
            get { return ShoudLoadNavigationProperty(_formatodian?.id, formatoID) ? LazyLoader.Load(this, ref _formatodian) : _formatodian; }
            set { _formatodian = value; }
        }
        
        /// <summary>
        /// Assigns through the setters, which only write fields, so all five sets exist even while
        /// LazyLoader is null.
        /// </summary>
        public coddian()
        {
            this.coddiancatalogonombrevalores = new HashSet<coddiancatalogonombrevalor>();
            this.conceptonominas_coddianID = new HashSet<conceptonomina>();
            this.conceptonominas_coddianID2 = new HashSet<conceptonomina>();
            this.formdiandets = new HashSet<formdiandet>();
            this.saldos = new HashSet<saldos>();
        }

        /// <summary>
        /// Example: with codigo "A", nombre "B" and a format whose codigo is "F", the result is "A
        /// - Fmto: F - B". Without a format it is "A -B", with no space after the dash. Null
        /// strings concatenate as empty. On the first path the formatodian getter runs twice, once
        /// for the test and once for the value.
        /// </summary>
        public override string ToString()
        {
            if (this.formatodian != null)
                return this.codigo + " - Fmto: " + this.formatodian.codigo + " - " + this.nombre;
            else
                return this.codigo + " -" + this.nombre;
        }
    }
}
