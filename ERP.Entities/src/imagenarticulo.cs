using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities
{
    /// <summary>
    /// Stores an image as raw bytes for an item within a company.
    /// </summary>
    public class imagenarticulo : BindableBase    {
        private int _id;
        /// <summary>
        /// The item key is a string, and it is compared against articulo.codigo rather than a
        /// numeric id.
        /// </summary>
        private string _articuloID;

        private byte[] _imagen;

        private int _empresaID;

        private articulo _articulo;

        private empresa _empresa;


        public imagenarticulo(Action<object, string> lazyLoader) : this()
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
    	/// There are no comments for articuloID in the schema.
    	/// </summary>
        public string articuloID
        {
            get { return _articuloID; }
            set
            {
                _articuloID = value;
                OnPropertyChanged(nameof(articuloID));
            }
        }


    	/// <summary>
    	/// There are no comments for imagen in the schema.
    	/// </summary>
        public  byte[] imagen
        {
            // Returns the same array that is held, not a copy. Changing its contents in place
            // raises no change notice.
            get { return _imagen; }
            set
            {
                _imagen = value;
                OnPropertyChanged(nameof(imagen));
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
    	/// There are no comments for articulo in the schema.
    	/// </summary>
        public virtual articulo articulo
        {
            get
            {
                // Loads the item only when the cached entity's codigo is judged not to match
                // articuloID. Both sides are strings, so case and padding affect the result.
                if (ShoudLoadNavigationProperty(_articulo?.codigo, articuloID  ))
                {
                    return LazyLoader.Load(this, ref _articulo);
                }
                return _articulo;
            }
            set
            {
                _articulo = value;
            }
        }

    	/// <summary>
    	/// There are no comments for empresa in the schema.
    	/// </summary>
        public virtual empresa empresa
        {
            get
            {
                // Loads the company only when the cached entity's id is judged not to fit
                // empresaID.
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


        public imagenarticulo()
        {
        }


        
    }
}
