using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities
{
    /// <summary>
    /// Tax rate valid from fechadesde to fechahasta, for bases between limiteminimo and
    /// limitesuperior. This class does not check that the ranges are in order or that they do not
    /// overlap.
    /// </summary>
    public class imptovalorimpuesto : BindableBase    {
        private int _id;
        private int _empresaID;

        /// <summary>
        /// Key of the parent imptoimpuesto. The navigation below is named imptoimpuesto, but the
        /// key is compared against impuestoID.
        /// </summary>
        private int _impuestoID;

        private System.DateTime _fechadesde;

        private System.DateTime _fechahasta;

        private decimal _limiteminimo;

        private decimal _limitesuperior;

        /// <summary>
        /// The rate or amount for this band, stored as it is. Whether it is a percentage is not
        /// decided here.
        /// </summary>
        private decimal _valor;

        private System.Collections.Generic.ICollection<imptovalorimpuestoregion> _imptovalorimpuestoregiones;

        private empresa _empresa;

        private imptoimpuesto _imptoimpuesto;


        public imptovalorimpuesto(Action<object, string> lazyLoader) : this()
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
    	/// There are no comments for impuestoID in the schema.
    	/// </summary>
        public  int impuestoID
        {
            get { return _impuestoID; }
            set
            {
                _impuestoID = value;
                OnPropertyChanged(nameof(impuestoID));
            }
        }


    	/// <summary>
    	/// There are no comments for fechadesde in the schema.
    	/// </summary>
        public System.DateTime fechadesde
        {
            get { return _fechadesde; }
            set
            {
                _fechadesde = value;
                OnPropertyChanged(nameof(fechadesde));
            }
        }


    	/// <summary>
    	/// There are no comments for fechahasta in the schema.
    	/// </summary>
        public System.DateTime fechahasta
        {
            get { return _fechahasta; }
            set
            {
                _fechahasta = value;
                OnPropertyChanged(nameof(fechahasta));
            }
        }


    	/// <summary>
    	/// There are no comments for limiteminimo in the schema.
    	/// </summary>
        public  decimal limiteminimo
        {
            get { return _limiteminimo; }
            set
            {
                _limiteminimo = value;
                OnPropertyChanged(nameof(limiteminimo));
            }
        }


    	/// <summary>
    	/// There are no comments for limitesuperior in the schema.
    	/// </summary>
        public  decimal limitesuperior
        {
            get { return _limitesuperior; }
            set
            {
                _limitesuperior = value;
                OnPropertyChanged(nameof(limitesuperior));
            }
        }


    	/// <summary>
    	/// There are no comments for valor in the schema.
    	/// </summary>
        public  decimal valor
        {
            get { return _valor; }
            set
            {
                _valor = value;
                OnPropertyChanged(nameof(valor));
            }
        }

    	/// <summary>
    	/// There are no comments for imptovalorimpuestoregion in the schema.
    	/// </summary>
        public virtual System.Collections.Generic.ICollection<imptovalorimpuestoregion> imptovalorimpuestoregiones
        {
            get
            {
                // City-specific entries for this rate, loaded through the lazy loader.
                return LazyLoader.Load(this, ref _imptovalorimpuestoregiones);
            }
            set { _imptovalorimpuestoregiones = value; }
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
        public virtual imptoimpuesto imptoimpuesto
        {
            get
            {
                // Loads the tax only when the cached entity's id is judged not to fit impuestoID.
                if (ShoudLoadNavigationProperty(_imptoimpuesto?.id, impuestoID  ))
                {
                    return LazyLoader.Load(this, ref _imptoimpuesto);
                }
                return _imptoimpuesto;
            }
            set
            {
                _imptoimpuesto = value;
            }
        }


        /// <summary>
        /// The region collection starts empty, so a new rate has no city entries until some are
        /// added or loaded.
        /// </summary>
        public imptovalorimpuesto()
        {
            imptovalorimpuestoregiones = new System.Collections.Generic.HashSet<imptovalorimpuestoregion>();
        }


        
    }
}
