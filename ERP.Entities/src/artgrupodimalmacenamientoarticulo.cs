/*
 * Holds one artgrupodimalmacenamientoarticulo record that links an articulobase to an
 * artgrupodimalmacenamiento within an empresa, using three long or int keys. Each setter raises
 * OnPropertyChanged after storing its value. Each navigation getter fetches its object through
 * LazyLoader.Load only when ShoudLoadNavigationProperty, given the cached object's id and the
 * foreign key, returns true.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class artgrupodimalmacenamientoarticulo : BindableBase 
    {
        #region Your code goes here

        private long _id;
        private int _empresaID;
        private long _articulobaseID;
        private long _grupodimalmacenamientoID;

        private readonly Action<object, string> LazyLoader;
        private artgrupodimalmacenamiento _artgrupodimalmacenamiento;
        private articulobase _articulobase;
        private empresa _empresa;

        public artgrupodimalmacenamientoarticulo()
        {
        }

        public artgrupodimalmacenamientoarticulo(Action<object, string> lazyLoader) : this()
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
                OnPropertyChanged("id");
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
        public long grupodimalmacenamientoID
        {
            get
            {
                return _grupodimalmacenamientoID;
            }
            set
            {
                _grupodimalmacenamientoID = value;
                OnPropertyChanged("grupodimalmacenamientoID");
            }
        }

        public virtual artgrupodimalmacenamiento artgrupodimalmacenamiento
        {
            // The navigation is named artgrupodimalmacenamiento but its key property is
            // grupodimalmacenamientoID, without the art prefix; keep that pairing when editing.
            get => ShoudLoadNavigationProperty(_artgrupodimalmacenamiento?.id, grupodimalmacenamientoID) ? LazyLoader.Load(this, ref _artgrupodimalmacenamiento) : _artgrupodimalmacenamiento;
            set => this._artgrupodimalmacenamiento = value;
        }
        public virtual articulobase articulobase
        {
            get => ShoudLoadNavigationProperty(_articulobase?.id, articulobaseID) ? LazyLoader.Load(this, ref _articulobase) : _articulobase;
            set => this._articulobase = value;
        }
        /// <summary>
        /// Setting any of these navigations writes only the field, so empresaID and the other keys
        /// must be set separately to stay consistent.
        /// </summary>
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            set => this._empresa = value;
        }
        #endregion
    }
}
