/*
 * Holds one artdimvariantearticulo record with change notification on every scalar setter, plus
 * five navigation properties to artcolor, artconfiguracion, artestilo, articulobase and arttamano.
 * Only articulobaseID is a required key; the other four foreign keys are nullable longs. Each
 * navigation getter hands the cached object's id and the matching foreign-key property to
 * ShoudLoadNavigationProperty. Only when that returns true does it go through LazyLoader.Load;
 * otherwise it returns the cached field.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class artdimvariantearticulo : BindableBase 
    {
        #region Your code goes here

        private long _id;
        private int _dimensionarticulo;
        private long _articulobaseID;
        private int _relacioninstancia;
        /// <summary>
        /// estiloID, tamanoID, configuracionID and colorID are nullable, so the matching navigation
        /// getters pass a possibly null key into ShoudLoadNavigationProperty, unlike
        /// articulobaseID.
        /// </summary>
        private long? _estiloID;
        private long? _tamanoID;
        private long? _configuracionID;
        private long? _colorID;

        /// <summary>
        /// Read by all five navigation getters; it stays null when the parameterless constructor is
        /// used.
        /// </summary>
        private readonly Action<object, string> LazyLoader;
        private artcolor _artcolor;
        private artconfiguracion _artconfiguracion;
        private artestilo _artestilo;
        private articulobase _articulobase;
        private arttamano _arttamano;

        public artdimvariantearticulo()
        {
        }

        public artdimvariantearticulo(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        public long id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // Each setter here raises OnPropertyChanged with a literal name, so renaming a
                // property means changing that string to match.
                OnPropertyChanged("id");
            }
        }
        public int dimensionarticulo
        {
            get
            {
                return _dimensionarticulo;
            }
            set
            {
                _dimensionarticulo = value;
                OnPropertyChanged("dimensionarticulo");
            }
        }
        public long articulobaseID
        {
            get
            {
                return _articulobaseID;
            }
            set
            {
                _articulobaseID = value;
                OnPropertyChanged("articulobaseID");
            }
        }
        public int relacioninstancia
        {
            get
            {
                return _relacioninstancia;
            }
            set
            {
                _relacioninstancia = value;
                OnPropertyChanged("relacioninstancia");
            }
        }
        public long? estiloID
        {
            get
            {
                return _estiloID;
            }
            set
            {
                _estiloID = value;
                OnPropertyChanged("estiloID");
            }
        }
        public long? tamanoID
        {
            get
            {
                return _tamanoID;
            }
            set
            {
                _tamanoID = value;
                OnPropertyChanged("tamanoID");
            }
        }
        public long? configuracionID
        {
            get
            {
                return _configuracionID;
            }
            set
            {
                _configuracionID = value;
                OnPropertyChanged("configuracionID");
            }
        }
        public long? colorID
        {
            get
            {
                return _colorID;
            }
            set
            {
                _colorID = value;
                OnPropertyChanged("colorID");
            }
        }

        public virtual artcolor artcolor
        {
            // The cached artcolor's id is paired with colorID, not with a property named after the
            // type; the other getters follow the same pairing, such as estiloID for artestilo and
            // tamanoID for arttamano.
            get => ShoudLoadNavigationProperty(_artcolor?.id, colorID) ? LazyLoader.Load(this, ref _artcolor) : _artcolor;
            set => this._artcolor = value;
        }
        public virtual artconfiguracion artconfiguracion
        {
            get => ShoudLoadNavigationProperty(_artconfiguracion?.id, configuracionID) ? LazyLoader.Load(this, ref _artconfiguracion) : _artconfiguracion;
            set => this._artconfiguracion = value;
        }
        public virtual artestilo artestilo
        {
            get => ShoudLoadNavigationProperty(_artestilo?.id, estiloID) ? LazyLoader.Load(this, ref _artestilo) : _artestilo;
            set => this._artestilo = value;
        }
        public virtual articulobase articulobase
        {
            // This is the one navigation here whose key, articulobaseID, is a non-nullable long,
            // so the comparison always receives a value.
            get => ShoudLoadNavigationProperty(_articulobase?.id, articulobaseID) ? LazyLoader.Load(this, ref _articulobase) : _articulobase;
            set => this._articulobase = value;
        }
        public virtual arttamano arttamano
        {
            get => ShoudLoadNavigationProperty(_arttamano?.id, tamanoID) ? LazyLoader.Load(this, ref _arttamano) : _arttamano;
            // Like the other navigation setters, this writes only the field and leaves tamanoID
            // and change notification untouched.
            set => this._arttamano = value;
        }
        #endregion
    }
}
