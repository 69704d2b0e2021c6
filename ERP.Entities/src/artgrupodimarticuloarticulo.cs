/*
 * Holds one artgrupodimarticuloarticulo record that links an articulobase to an
 * artgrupodimarticulo inside an empresa. Scalar setters store their values and then raise
 * OnPropertyChanged. Each of the three navigation getters loads through LazyLoader.Load only when
 * ShoudLoadNavigationProperty, given the cached object's id and its foreign key, returns true.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class artgrupodimarticuloarticulo : BindableBase 
    {
        #region Your code goes here

        private long _id;
        private int _empresaID;
        /// <summary>
        /// Declared before articulobaseID, the reverse of the order in the matching
        /// artgrupodimalmacenamientoarticulo record; only the properties' names, not their order,
        /// tie them to the navigations.
        /// </summary>
        private long _grupodimarticuloID;
        private long _articulobaseID;

        private readonly Action<object, string> LazyLoader;
        private artgrupodimarticulo _artgrupodimarticulo;
        private articulobase _articulobase;
        private empresa _empresa;

        public artgrupodimarticuloarticulo()
        {
        }

        public artgrupodimarticuloarticulo(Action<object, string> lazyLoader) : this()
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
        public long grupodimarticuloID
        {
            get
            {
                return _grupodimarticuloID;
            }
            set
            {
                _grupodimarticuloID = value;
                OnPropertyChanged("grupodimarticuloID");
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

        public virtual artgrupodimarticulo artgrupodimarticulo
        {
            // The navigation named artgrupodimarticulo is keyed by grupodimarticuloID, without the
            // art prefix.
            get => ShoudLoadNavigationProperty(_artgrupodimarticulo?.id, grupodimarticuloID) ? LazyLoader.Load(this, ref _artgrupodimarticulo) : _artgrupodimarticulo;
            set => this._artgrupodimarticulo = value;
        }
        public virtual articulobase articulobase
        {
            // articulobaseID is a non-nullable long, so the comparison always gets a value; an
            // unset key reads as zero.
            get => ShoudLoadNavigationProperty(_articulobase?.id, articulobaseID) ? LazyLoader.Load(this, ref _articulobase) : _articulobase;
            set => this._articulobase = value;
        }
        public virtual empresa empresa
        {
            get => ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa;
            set => this._empresa = value;
        }
        #endregion
    }
}
