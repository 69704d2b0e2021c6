/*
 * Holds one record of id, codigo, nombre, an optional codigofiscal, tipo and empresaID. Each value
 * passes its own name to OnPropertyChanged when set. It has three collections (documento,
 * flujodoc, itart) and one empresa object, all read through an injected loader delegate. The
 * parameterless constructor gives each collection an empty HashSet, and the loader overload runs
 * that first, so every instance starts with non-null collection fields. ToString joins codigo and
 * nombre for display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;
namespace ERP.Entities
{
    public class devolcausal : BindableBase
    {
        private int _id;
        private string _codigo;
        private string _nombre;
        private int? _codigofiscal;
        private int _tipo;
        private int _empresaID;
        private ICollection<documento> _documentos;
        private ICollection<flujodoc> _flujodocs;
        private ICollection<itart> _itarts;
        private empresa _empresa;
        /// <summary>
        /// `: this()` fills the three collections before LazyLoader is stored. Because they are
        /// filled through the setters, no Load call happens during construction.
        /// </summary>
        public devolcausal(Action<object, string> lazyLoader) : this(){
            
            this.LazyLoader = lazyLoader; 
        }
        private Action<object, string> LazyLoader { get; set; }
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
        public int? codigofiscal
        {
            get { return _codigofiscal; }
            set
            {
                _codigofiscal = value;
                OnPropertyChanged("codigofiscal");
            }
        }
        public int tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        public virtual ICollection<documento> documentos
        {
            get
            {
                // The collection getters call Load on every read with no key check, unlike the
                // empresa getter. The field goes by ref, so Load can replace the set.
                return LazyLoader.Load(this, ref _documentos);
            }
            set
            {
                _documentos = value;
            }
        }
        public virtual ICollection<flujodoc> flujodocs
        {
            get
            {
                return LazyLoader.Load(this, ref _flujodocs);
            }
            set
            {
                _flujodocs = value;
            }
        }
        public virtual ICollection<itart> itarts
        {
            get
            {
                return LazyLoader.Load(this, ref _itarts);
            }
            set
            {
                _itarts = value;
            }
        }
        public virtual empresa empresa
        {
            get
            {
                if (!ShoudLoadNavigationProperty<int?, int>(_empresa?.id, _empresaID))
                {
                    // For a single object, the cached id (null when empty) is checked against
                    // empresaID before any Load call.
                    return _empresa;
                }
                return LazyLoader.Load(this, ref _empresa);
            }
            set
            {
                _empresa = value;
            }
        }
        public devolcausal()
        {
            // The HashSet assignments go through the plain setters, which call no
            // OnPropertyChanged. A set rejects an item it already holds under its equality
            // comparison.
            this.documentos = new HashSet<documento>();
            this.flujodocs = new HashSet<flujodoc>();
            this.itarts = new HashSet<itart>();
        }
        public override string ToString()
        {
            // For codigo "01" and nombre "Venta", this gives "01 - Venta". C# string concatenation
            // treats null as empty, so a null codigo gives " - Venta".
            return this.codigo + " - " + this.nombre;
        }
    }
}
