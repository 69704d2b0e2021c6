/*
 * Links an actividad to a company by int IDs, and optionally to a crmentidad and a client ID
 * string. Each scalar assignment raises OnPropertyChanged. The four navigation getters for
 * actividad, crmentidad, empresa and tercero each pass their own backing field to Load on the
 * LazyLoader delegate. crmentidad exposes a collection of these objects as crmactivirelscrment.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class crmactivirel : BindableBase
    {
        #region Primitive Properties
    
        public int id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        private int _id;
    
        public int actividadID
        {
            get => _actividadID;
            set
            {
                _actividadID = value;
                OnPropertyChanged("actividadID");
            }
        }
        private int _actividadID;
    
        /// <summary>
        /// This is a nullable int, so null means no crmentidad ID was given. By contrast,
        /// actividadID and empresaID are plain ints that default to 0.
        /// </summary>
        public Nullable<int> crmentidadID
        {
            get => _crmentidadID;
            set
            {
                _crmentidadID = value;
                OnPropertyChanged("crmentidadID");
            }
        }
        private Nullable<int> _crmentidadID;
    
        /// <summary>
        /// This is a string ID, unlike the int IDs beside it, and the setter accepts null and empty
        /// text alike.
        /// </summary>
        public string clienteID
        {
            get => _clienteID;
            set
            {
                _clienteID = value;
                OnPropertyChanged("clienteID");
            }
        }
        private string _clienteID;
    
        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }
        private int _empresaID;

        #endregion

        #region Navigation Properties
    
        public virtual actividad actividad
        {
            get => LazyLoader.Load(this, ref _actividad);
            set => _actividad = value;
        }
        private actividad _actividad;
    
        public virtual crmentidad crmentidad
        {
            get => LazyLoader.Load(this, ref _crmentidad);
            set => _crmentidad = value;
        }
        private crmentidad _crmentidad;
    
        public virtual empresa empresa
        {
            get => LazyLoader.Load(this, ref _empresa);
            set => _empresa = value;
        }
        private empresa _empresa;
    
        public virtual tercero tercero
        {
            get => LazyLoader.Load(this, ref _tercero);
            set => _tercero = value;
        }
        private tercero _tercero;

        #endregion

        /// <summary>
        /// There is no collection to seed and no delegate to store here; the overload below assigns
        /// LazyLoader.
        /// </summary>
        public crmactivirel()
        {
        }

        public crmactivirel(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
    }
}
