/*
 * Holds one artgrupoctasvigencia record that ties an articulo to a grupoctas between fechadesde
 * and fechahasta, with creadopor and fechacreacion alongside. Scalar setters store the value and
 * then raise OnPropertyChanged. The two navigation getters decide through
 * ShoudLoadNavigationProperty whether to call LazyLoader.Load or return the cached object.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;

namespace ERP.Entities
{
    public class artgrupoctasvigencia : BindableBase
    {
        #region Your code goes here

        private int _id;
        private string _articuloID;
        /// <summary>
        /// Both foreign keys in this record are strings, so the navigation checks below compare
        /// string keys.
        /// </summary>
        private string _grupoctasID;
        private DateTime _fechadesde;
        private DateTime _fechahasta;
        private string _creadopor;
        /// <summary>
        /// fechacreacion is nullable while fechadesde and fechahasta are not; an unset fechadesde
        /// or fechahasta reads as DateTime's default value.
        /// </summary>
        private DateTime? _fechacreacion;

        private readonly Action<object, string> LazyLoader;
        private articulo _articulo;
        private grupoctas _grupoctas;

        public artgrupoctasvigencia()
        {
        }

        public artgrupoctasvigencia(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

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
        public string grupoctasID
        {
            get
            {
                return _grupoctasID;
            }
            set
            {
                _grupoctasID = value;
                OnPropertyChanged("grupoctasID");
            }
        }
        public DateTime fechadesde
        {
            get
            {
                return _fechadesde;
            }
            set
            {
                _fechadesde = value;
                OnPropertyChanged("fechadesde");
            }
        }
        public DateTime fechahasta
        {
            get
            {
                return _fechahasta;
            }
            set
            {
                _fechahasta = value;
                OnPropertyChanged("fechahasta");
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
        public DateTime? fechacreacion
        {
            get
            {
                return _fechacreacion;
            }
            set
            {
                _fechacreacion = value;
                OnPropertyChanged("fechacreacion");
            }
        }

        public virtual articulo articulo
        {
            // The cached articulo is matched by its codigo against articuloID, the same pairing
            // the artcostoarticulo entity uses.
            get => ShoudLoadNavigationProperty(_articulo?.codigo, articuloID) ? LazyLoader.Load(this, ref _articulo) : _articulo;
            set => this._articulo = value;
        }
        public virtual grupoctas grupoctas
        {
            // The cached grupoctas's id is compared with the string grupoctasID; when the check
            // fails, the cached field is returned, even when it is null.
            get => ShoudLoadNavigationProperty(_grupoctas?.id, grupoctasID) ? LazyLoader.Load(this, ref _grupoctas) : _grupoctas;
            set => this._grupoctas = value;
        }
        #endregion
    }
}
