/*
 * Represents a barcode row tied to an article, a company and an optional presentation, with fields
 * recording who created and changed it and when. Scalar setters store the value and raise
 * OnPropertyChanged under the property's name. Each of the three reference navigations decides on
 * every read whether to go through the injected LazyLoader or return its cached object. NombrePres
 * reads through the presentacion getter, so asking for the name can itself trigger a load.
 */
using System;

using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class codbar : BindableBase  
    {
        private int _id;
        private int? _presentacionID;
        private string _articuloID;
        private string _codbarra;
        private decimal _cantidad;
        private int _empresaID;
        private string _creadopor;
        private DateTime? _fcreo;
        private string _modifipor;
        private DateTime? _fupdate;
        private articulo _articulo;
        private empresa _empresa;
        private presentacion _presentacion;
    
        /// <summary>
        /// Runs the empty parameterless constructor first, then stores the delegate that the
        /// navigation getters pass to Load.
        /// </summary>
        public codbar(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        /// <summary>
        /// Stays null when the parameterless constructor is used.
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
    
        /// <summary>
        /// Nullable, so a barcode can exist without a presentation. In that case the presentacion
        /// getter passes null as the foreign key to its load check.
        /// </summary>
        public int? presentacionID
        {
            get
            {
                return _presentacionID;
            }
            set
            {
                _presentacionID = value;
                OnPropertyChanged("presentacionID");
            }
        }
    
        /// <summary>
        /// A string key. The articulo getter compares it with the cached article's codigo, not with
        /// an id.
        /// </summary>
        public string articuloID
        {
            get
            {
                return _articuloID;
            }
            set
            {
                _articuloID = value;
                OnPropertyChanged("articuloID");
            }
        }
    
        public string codbarra
        {
            get
            {
                return _codbarra;
            }
            set
            {
                _codbarra = value;
                OnPropertyChanged("codbarra");
            }
        }
    
        /// <summary>
        /// A decimal with no range check here, so zero or negative values are stored as given.
        /// </summary>
        public decimal cantidad
        {
            get
            {
                return _cantidad;
            }
            set
            {
                _cantidad = value;
                OnPropertyChanged("cantidad");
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
    
        public string creadopor
        {
            get
            {
                return _creadopor;
            }
            set
            {
                _creadopor = value;
                OnPropertyChanged("creadopor");
            }
        }
    
        /// <summary>
        /// Both timestamps are nullable, and nothing in this class fills them in. They hold
        /// whatever the caller or loader assigns.
        /// </summary>
        public DateTime? fcreo
        {
            get
            {
                return _fcreo;
            }
            set
            {
                _fcreo = value;
                OnPropertyChanged("fcreo");
            }
        }
    
        public string modifipor
        {
            get
            {
                return _modifipor;
            }
            set
            {
                _modifipor = value;
                OnPropertyChanged("modifipor");
            }
        }
    
        public DateTime? fupdate
        {
            get
            {
                return _fupdate;
            }
            set
            {
                _fupdate = value;
                OnPropertyChanged("fupdate");
            }
        }

        public virtual articulo articulo
        {
            // Compares the cached article's codigo with articuloID. When the check holds, the
            // getter loads through LazyLoader with the field by ref; otherwise it returns the
            // cached field, which may be null.
            get { return ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) ? LazyLoader.Load(this, ref _articulo) : _articulo; }
            set { _articulo = value; }
        }
    
        public virtual empresa empresa
        {
            // Same pattern, comparing the cached company's id with empresaID.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }
    
        public virtual presentacion presentacion
        {
            // With presentacionID null and nothing cached, both arguments to the check are null.
            get { return ShoudLoadNavigationProperty(_presentacion?.id, presentacionID) ? LazyLoader.Load(this, ref _presentacion) : _presentacion; }
            set { _presentacion = value; }
        }

        public codbar()
        {
        }

        /// <summary>
        /// Returns null when presentacion resolves to null instead of throwing. Reading
        /// presentacion here may run the lazy load first.
        /// </summary>
        public string NombrePres()
        {
            return this.presentacion?.nombrepres;
        }
    }
}
