using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities
{
    /// <summary>
    /// Tax definition. It can point to a base tax of the same type through impuestobaseID and holds
    /// its rates over time in imptovalorimpuestos.
    /// </summary>
    public class imptoimpuesto : BindableBase    {
        private int _id;
        private int _empresaID;

        private string _codigo;

        private string _nombre;

        /// <summary>
        /// Nullable self-reference. Null means this tax has no base tax.
        /// </summary>
        private System.Nullable<int> _impuestobaseID;

        private System.Nullable<int> _claseimpuesto;

        private System.Collections.Generic.ICollection<grupoimptodetalle> _grupoimptodetalles;

        /// <summary>
        /// Taxes of the same type that are reached from this one. Following impuestobase or this
        /// collection can go in a loop if the data points back to itself.
        /// </summary>
        private System.Collections.Generic.ICollection<imptoimpuesto> _imptoimpuestos;

        private System.Collections.Generic.ICollection<imptovalorimpuesto> _imptovalorimpuestos;

        private System.Collections.Generic.ICollection<itartimpto> _itartimptos;

        private System.Collections.Generic.ICollection<itimptoresu> _itimptoresus;

        private System.Collections.Generic.ICollection<tarbomb> _tarbomb;

        private System.Collections.Generic.ICollection<tarete> _taretes;

        private System.Collections.Generic.ICollection<tarica> _taricas;

        private System.Collections.Generic.ICollection<tariva> _tarivas;

        private empresa _empresa;

        private imptoimpuesto _impuestobase;


        public imptoimpuesto(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        
    	/// <summary>
    	/// There are no comments for id in the schema.
    	/// </summary>
        public  int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged(nameof(id));
            }
        }


    	/// <summary>
    	/// There are no comments for empresaID in the schema.
    	/// </summary>
        public  int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            }
        }


    	/// <summary>
    	/// There are no comments for codigo in the schema.
    	/// </summary>
        public string codigo
        {
            get { return _codigo; }
            set
            {
                _codigo = value;
                OnPropertyChanged(nameof(codigo));
            }
        }


    	/// <summary>
    	/// There are no comments for nombre in the schema.
    	/// </summary>
        public string nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged(nameof(nombre));
            }
        }


    	/// <summary>
    	/// There are no comments for impuestobaseID in the schema.
    	/// </summary>
        public  int? impuestobaseID
        {
            get { return _impuestobaseID; }
            set
            {
                _impuestobaseID = value;
                OnPropertyChanged(nameof(impuestobaseID));
            }
        }


    	/// <summary>
    	/// There are no comments for claseimpuesto in the schema.
    	/// </summary>
        public  int? claseimpuesto
        {
            get { return _claseimpuesto; }
            set
            {
                _claseimpuesto = value;
                OnPropertyChanged(nameof(claseimpuesto));
            }
        }

    	/// <summary>
    	/// There are no comments for grupoimptodetalle in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<grupoimptodetalle> grupoimptodetalles
        {
            get
            {
                // Every collection getter sends its field through Load. Replacing a collection
                // with the setter raises no change notice.
                return LazyLoader.Load(this, ref _grupoimptodetalles);
            }
            set { _grupoimptodetalles = value; }
        }

    	/// <summary>
    	/// There are no comments for imptoimpuesto in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<imptoimpuesto> imptoimpuestos
        {
            get
            {
                return LazyLoader.Load(this, ref _imptoimpuestos);
            }
            set { _imptoimpuestos = value; }
        }

    	/// <summary>
    	/// There are no comments for imptovalorimpuesto in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<imptovalorimpuesto> imptovalorimpuestos
        {
            get
            {
                return LazyLoader.Load(this, ref _imptovalorimpuestos);
            }
            set { _imptovalorimpuestos = value; }
        }

    	/// <summary>
    	/// There are no comments for itartimpto in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<itartimpto> itartimptos
        {
            get
            {
                return LazyLoader.Load(this, ref _itartimptos);
            }
            set { _itartimptos = value; }
        }

    	/// <summary>
    	/// There are no comments for itimptoresu in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<itimptoresu> itimptoresus
        {
            get
            {
                return LazyLoader.Load(this, ref _itimptoresus);
            }
            set { _itimptoresus = value; }
        }

    	/// <summary>
    	/// There are no comments for tarbomb in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<tarbomb> tarbomb
        {
            get
            {
                return LazyLoader.Load(this, ref _tarbomb);
            }
            set { _tarbomb = value; }
        }

    	/// <summary>
    	/// There are no comments for tarete in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<tarete> taretes
        {
            get
            {
                return LazyLoader.Load(this, ref _taretes);
            }
            set { _taretes = value; }
        }

    	/// <summary>
    	/// There are no comments for tarica in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<tarica> taricas
        {
            get
            {
                return LazyLoader.Load(this, ref _taricas);
            }
            set { _taricas = value; }
        }

    	/// <summary>
    	/// There are no comments for tariva in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<tariva> tarivas
        {
            get
            {
                return LazyLoader.Load(this, ref _tarivas);
            }
            set { _tarivas = value; }
        }

    	/// <summary>
    	/// There are no comments for empresa in the schema.
    	/// </summary>
        public virtual empresa empresa
        {
            get
            {
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID  ))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set
            {
                _empresa = value;
            }
        }

    	/// <summary>
    	/// There are no comments for imptoimpuesto in the schema.
    	/// </summary>
        public virtual imptoimpuesto impuestobase
        {
            get
            {
                // Self-referencing navigation, loaded only when the cached base tax's id is judged
                // not to match impuestobaseID.
                if (ShoudLoadNavigationProperty(_impuestobase?.id, impuestobaseID  ))
                {
                    return LazyLoader.Load(this, ref _impuestobase);
                }
                return _impuestobase;
            }
            // Setting the base tax does not update impuestobaseID.
            set
            {
                _impuestobase = value;
            }
        }


        /// <summary>
        /// Every collection starts as an empty HashSet, so adding to one on a new tax needs no null
        /// check.
        /// </summary>
        public imptoimpuesto()
        {
            grupoimptodetalles = new System.Collections.Generic.HashSet<grupoimptodetalle>();
            imptoimpuestos = new System.Collections.Generic.HashSet<imptoimpuesto>();
            imptovalorimpuestos = new System.Collections.Generic.HashSet<imptovalorimpuesto>();
            itartimptos = new System.Collections.Generic.HashSet<itartimpto>();
            itimptoresus = new System.Collections.Generic.HashSet<itimptoresu>();
            // this. is needed because the property named tarbomb has the same name as its element
            // type.
            this.tarbomb = new System.Collections.Generic.HashSet<tarbomb>();
            taretes = new System.Collections.Generic.HashSet<tarete>();
            taricas = new System.Collections.Generic.HashSet<tarica>();
            tarivas = new System.Collections.Generic.HashSet<tariva>();
        }


        /// <summary>
        /// Falls back to an empty string when nombre is null, so display and binding code never
        /// receive a null.
        /// </summary>
        public override string ToString()
        {            
            return nombre ?? "";
        }
        
    }
}
