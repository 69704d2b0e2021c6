/*
 * Represents a named record keyed by an integer codigo and tied to an empresa through empresaID,
 * with a collection of invenfis read through the injected loader. Scalar setters notify listeners
 * through BindableBase. The empresa getter returns its cached object unless
 * ShoudLoadNavigationProperty calls for a load. The collection getter goes through Load on every
 * read.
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
    public class grupoinvenfis : BindableBase
    {
        private int _codigo;
        private string _nombre;
        private int _empresaID;
        private ICollection<invenfis> _invenfis;
        private empresa _empresa;

        /// <summary>
        /// Chains to the parameterless constructor, so invenfis is an empty HashSet before the
        /// loader is set.
        /// </summary>
        public grupoinvenfis(Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public int codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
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
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                this.OnPropertyChanged("empresaID");
            }
        }
        public virtual ICollection<invenfis> invenfis
        {
            get { return LazyLoader.Load(this, ref _invenfis); }
            set { _invenfis = value; }
        }

        public virtual empresa empresa
        {
            get 
            {
                // Compares the cached empresa's id with empresaID; the id is null when no empresa
                // is cached.
                if (!this.ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {

                    return _empresa;
                }
                return LazyLoader.Load(this, ref _empresa); 
            }
            set { _empresa = value; }
        }

        public grupoinvenfis()
        {
            // Goes through the property setter, which stores the set without any notification.
            this.invenfis = new HashSet<invenfis>();
        }
    }
}
