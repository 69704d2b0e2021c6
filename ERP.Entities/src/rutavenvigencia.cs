/*
 * Holds a validity period for a route: the route key plus a start and end date, with each setter
 * raising a change notification. The single rutaven reference is fetched on demand whenever the
 * key check passes.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;

namespace ERP.Entities
{
    public class rutavenvigencia : BindableBase
    {
        public rutavenvigencia()
        {
        }

        public rutavenvigencia(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Null unless the one-argument constructor supplied it; only the rutaven getter uses it.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        #region Properties

        private int _id;
        private int _rutavenID;
        /// <summary>
        /// Both dates are required values; overlapping or reversed periods for the same route are
        /// not prevented here.
        /// </summary>
        private System.DateTime _fechainicio;
        private System.DateTime _fechafin;
        public int id 
        { 
            get{
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        public int rutavenID 
        { 
            get{
                return _rutavenID;
            }
            set
            {
                _rutavenID = value;
                OnPropertyChanged("rutavenID");
            }
        }

        public System.DateTime fechainicio 
        { 
            get{
                return _fechainicio;
            }
            set
            {
                _fechainicio = value;
                OnPropertyChanged("fechainicio");
            }
        }

        public System.DateTime fechafin 
        { 
            get{
                return _fechafin;
            }
            set
            {
                _fechafin = value;
                OnPropertyChanged("fechafin");
            }
        }
        #endregion

        #region Navigation Properties
        private rutaven _rutaven;
        public virtual rutaven rutaven 
        { 
            get
            {
                // Compares the held route's id with rutavenID and returns Load's result on a pass;
                // otherwise it returns the held route.
                if (this.ShoudLoadNavigationProperty(_rutaven?.id, this.rutavenID))
                   return LazyLoader.Load(this, ref _rutaven, "rutaven");
                return _rutaven;
            }
            set
            {
                _rutaven = value;
            }
        }
        #endregion

    }
}
