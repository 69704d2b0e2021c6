using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Entities
{
    /// <summary>
    /// Ties a tax rate to a city. The city key is a string, while the company and rate keys are
    /// ints.
    /// </summary>
    public class imptovalorimpuestoregion : BindableBase    {
        private int _id;
        private int _empresaID;

        /// <summary>
        /// Points to imptovalorimpuesto.id. The navigation below compares against this key, not
        /// against a column named after the navigation.
        /// </summary>
        private int _valorimpuestoID;

        private string _ciudadID;

        private ciudad _ciudad;

        private empresa _empresa;

        private imptovalorimpuesto _imptovalorimpuesto;


        public imptovalorimpuestoregion(Action<object, string> lazyLoader) : this()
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
    	/// There are no comments for valorimpuestoID in the schema.
    	/// </summary>
        public  int valorimpuestoID
        {
            get { return _valorimpuestoID; }
            set
            {
                _valorimpuestoID = value;
                OnPropertyChanged(nameof(valorimpuestoID));
            }
        }


    	/// <summary>
    	/// There are no comments for ciudadID in the schema.
    	/// </summary>
        public string ciudadID
        {
            get { return _ciudadID; }
            set
            {
                _ciudadID = value;
                OnPropertyChanged(nameof(ciudadID));
            }
        }

    	/// <summary>
    	/// There are no comments for ciudad in the schema.
    	/// </summary>
        public virtual ciudad ciudad
        {
            get
            {
                // Compared against ciudad.codigo as a string, so the key must match exactly for
                // the cached city to be kept.
                if (ShoudLoadNavigationProperty(_ciudad?.codigo, ciudadID  ))
                {
                    return LazyLoader.Load(this, ref _ciudad);
                }
                return _ciudad;
            }
            set
            {
                _ciudad = value;
            }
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
    	/// There are no comments for imptovalorimpuesto in the schema.
    	/// </summary>
        public virtual imptovalorimpuesto imptovalorimpuesto
        {
            get
            {
                // Loads the rate only when the cached entity's id is judged not to match
                // valorimpuestoID.
                if (ShoudLoadNavigationProperty(_imptovalorimpuesto?.id, valorimpuestoID  ))
                {
                    return LazyLoader.Load(this, ref _imptovalorimpuesto);
                }
                return _imptovalorimpuesto;
            }
            // Assigning the rate leaves valorimpuestoID as it was and raises no notice.
            set
            {
                _imptovalorimpuesto = value;
            }
        }


        public imptovalorimpuestoregion()
        {
        }


        
    }
}
