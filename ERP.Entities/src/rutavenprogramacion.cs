/*
 * Holds one dated entry under a route detail line, with its order and a start and end date. The
 * constructor starts its seguimientoruta collection empty. That collection is read through Load on
 * every access, while the rutavendet reference is loaded only after a key check against
 * rutavendetID.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ERP.Entities
{

    public class rutavenprogramacion : BindableBase
    {
        public rutavenprogramacion()
        {
            // Runs before the loader constructor stores its delegate, because that constructor
            // chains here first.
            seguimientorutas = new HashSet<seguimientoruta>();
        }

        public rutavenprogramacion(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        #region Properties

        private int _id;
        private int _rutavendetID;
        private int _orden;
        /// <summary>
        /// Both dates are non-nullable and start at DateTime.MinValue; the order between them is
        /// not checked here.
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

        public int rutavendetID 
        { 
            get{
                return _rutavendetID;
            }
            set
            {
                _rutavendetID = value;
                OnPropertyChanged("rutavendetID");
            }
        }

        public int orden 
        { 
            get{
                return _orden;
            }
            set
            {
                _orden = value;
                OnPropertyChanged("orden");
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
        private ICollection<seguimientoruta> _seguimientorutas;
        public virtual ICollection<seguimientoruta> seguimientorutas 
        { 
            get
            {
                // Returns Load's result on every read, with the backing field passed by ref.
                return LazyLoader.Load(this, ref _seguimientorutas, "seguimientorutas");
            }
            set
            {
                _seguimientorutas = value;
            }
        }

        private rutavendet _rutavendet;
        public virtual rutavendet rutavendet 
        { 
            get
            {
                // Passes the held detail line's id, or null when none is held, together with
                // rutavendetID to the check.
                if (this.ShoudLoadNavigationProperty(_rutavendet?.id, this.rutavendetID))
                   return LazyLoader.Load(this, ref _rutavendet, "rutavendet");
                return _rutavendet;
            }
            set
            {
                _rutavendet = value;
            }
        }
        #endregion

    }
}
